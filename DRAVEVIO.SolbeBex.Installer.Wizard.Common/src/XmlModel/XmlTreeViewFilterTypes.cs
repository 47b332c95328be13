/*
 * Chooses which nodes a parent update considers. All is the default in UpdateXmlTreeNodeStatus.
 */
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    public enum XmlTreeViewFilterTypes
    {
        [EnumDescription("None")]
        None = -1,

        [EnumDescription("All")]
        All = 0,

        [EnumDescription("OptionsOnly")]
        OptionsOnly
    }
}
