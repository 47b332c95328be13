/*
 * Pairs a component type with an untyped XML object; that object is reachable only through the
 * IComponentXmlObject interface, because it is implemented explicitly.
 */
namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    public sealed class ComponentXmlObject : IComponentXmlObject
    {
        #region Construction
        #endregion

        #region Public properties

        public ComponentType CompType { get; set; }

        object IComponentXmlObject.CompXmlObject { get; set; }
        #endregion
    }
}
