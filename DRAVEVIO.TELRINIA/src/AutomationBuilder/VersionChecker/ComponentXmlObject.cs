namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// File name: ComponentXmlObject.cs
    /// Description: Implements the operations of ComponentXmlObject class.
    /// </summary>
    /// <summary>
    /// Represents a component node in a Xml model.
    /// </summary>
    public sealed class ComponentXmlObject : IComponentXmlObject
    {
        /// <summary>
        /// Initializes a new instance of the ComponentXmlObject class.
        /// </summary>
        public ComponentXmlObject()
        {
        }

        #region Overriden Members

        #region IComponentXmlObject Members

        /// <summary>
        /// Gets the type of the component.
        /// </summary>
        public ComponentType CompType 
        {
            // The setter is public, so callers may change the type after construction; nothing
            // here ties it to the stored XML object.
            get;
            set;
        }
        
        /// <summary>
        /// Gets the component XML object
        /// </summary>
        object IComponentXmlObject.CompXmlObject 
        {
            // Explicit interface implementation: the XML object is only reachable through an
            // IComponentXmlObject reference, not through ComponentXmlObject itself.
            get;
            set;
        }

        #endregion

        #endregion
    }
}
