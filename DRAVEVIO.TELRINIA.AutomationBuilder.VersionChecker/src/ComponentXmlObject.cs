namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// This class will hold the object parsed from the ComponentDefinition.xml file
    /// </summary>
    public sealed class ComponentXmlObject : IComponentXmlObject
    {
        public ComponentXmlObject()
        {
        }

        /// <summary>
        /// This field will tell the type of component read
        /// </summary>
        public ComponentType CompType { get; set; }

        /// <summary>
        /// This field will hold the actual component definition object
        /// <see cref="ComponentType"/>
        /// </summary>
        object IComponentXmlObject.CompXmlObject { get; set; }
    }
}
