using System;

using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Interfaces;


namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Get and set dependencies to other modules. The dependencies can be replaced by testing code.
    /// </summary>
    internal static class ABEnv
    {

        /// <summary>
        /// Is set to true when running in a unit test session. 
        /// </summary>
        internal static bool UnitTestSession { get; set; }

        /// <summary>
        /// Replaces a dependency by experimental code in the unit tests
        /// </summary>
        /// <param name="name">Interface/property name</param>
        /// <param name="newImplementation">The new implementation to apply in the unit-test session</param>
        internal static void ReplaceInstance(string name, object newImplementation)
        {
            // Outside a unit test session replacements are ignored silently.
            if (UnitTestSession)
            {
                _bag.Value.ReplaceInstance(name, newImplementation);
            }
        }

        /// <summary>
        /// The bag is created on first use, capturing UnitTestSession at that moment; setting the
        /// flag later has no effect on the production or test choice.
        /// </summary>
        private static Lazy<DependencyBag> _bag = new Lazy<DependencyBag>(() => new DependencyBag(UnitTestSession));

        /// <summary>
        /// Flat set of dependency to other modules
        /// </summary>
        public static IRegistry Registry
        {
            // Null in a unit test session until a test replaces it through
            // ReplaceInstance("RegistryProvider", ...).
            get { return _bag.Value.RegistryProvider; }
        }

    }
}
