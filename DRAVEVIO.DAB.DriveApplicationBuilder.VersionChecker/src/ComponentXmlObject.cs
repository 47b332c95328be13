namespace DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker
{
    /// <summary>
    /// Holds the generic type and the xml element data
    /// </summary>
    public sealed class ComponentXmlObject : IComponentXmlObject
    {
        /// <summary>
        /// Public parameterless constructor; CompXmlObject is reachable only through the
        /// IComponentXmlObject interface.
        /// </summary>
        public ComponentXmlObject() {}
        /// <summary>
        /// IComponentCheck type
        /// </summary>
        public ComponentType CompType { get; set; }
        /// <summary>
        /// The xml element he xml element used for different purposes  
        /// varies with ComponentType
        /// </summary>
        object IComponentXmlObject.CompXmlObject { get; set; }
    }

}
