/*
 * Lists the check states for tree nodes with fixed values from -1 to 5.
 * UpdateXmlTreeNodeCheckState passes one down to a node's children.
 */
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    public enum XmlTreeModelNodeCheckStateTypes
    {
        [EnumDescription("None")] None = -1,

        [EnumDescription("Unchecked")] Unchecked = 0,

        [EnumDescription("Checked")] Checked = 1,

        [EnumDescription("Indeterminate")] Indeterminate = 2,

        [EnumDescription("AlwaysChecked")] AlwaysChecked = 3,

        [EnumDescription("CheckedBothParentChild")] CheckedBothParentChild = 4,

        [EnumDescription("AlwaysUnChecked")] AlwaysUnChecked = 5
    }
}
