using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Interfaces;


namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// A bag of all dependencies between this assemly and other assemblies that may be mocked up in unit tests
    /// </summary>
    internal class DependencyBag
    {
        /// <summary>
        /// Experimental code to integrate the unit test session without breaking the main project
        /// </summary>
        private readonly bool _allowExternalDependencyInjection;

        /// <summary>
        /// Constructor. Set production code only when running in production.
        /// </summary>
        /// <param name="unitTestSession">True if running in unit test session</param>
        internal DependencyBag(bool unitTestSession)
        {
            if (!unitTestSession)
            {
                // Under unit tests no real registry is wired up, so the provider stays null until
                // replaced.
                RegistryProvider = new WindowsRegistry();
            }
            _allowExternalDependencyInjection = unitTestSession;
        }

        /// <summary>
        /// To be used by unit-test sessions. Replace a dependency with a new implementation to investigate a new idea.
        /// </summary>
        /// <param name="name">Interface/property name</param>
        /// <param name="newImplementation">New implementation</param>
        internal void ReplaceInstance(string name, object newImplementation)
        {
            if (_allowExternalDependencyInjection)
            {
                // Matched by exact public property name; unknown names, or a value of the wrong
                // type, are ignored or throw from SetValue respectively.
                var selectedProperty = GetType().GetProperty(name);
                if (selectedProperty != null && selectedProperty.CanWrite)
                {
                    // The private setter still counts as writable through reflection, which is
                    // what lets tests inject a provider.
                    selectedProperty.SetValue(this, newImplementation);
                }
            }
        }

        /// <summary>
        /// Do not use in this class
        /// </summary>
        public IRegistry RegistryProvider { get; private set; }
    }
}
