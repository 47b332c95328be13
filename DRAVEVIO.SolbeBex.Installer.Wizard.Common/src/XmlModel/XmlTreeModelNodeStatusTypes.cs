/*
 * Lists a node's progress states. None is -1, NotStarted is 0, and Running through Aborted follow
 * as 1 to 5. UpdateXmlTreeNodeStatus stores one on a node.
 */
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    public enum XmlTreeModelNodeStatusTypes
    {
        [EnumDescription("None")]
        None = -1,

        [EnumDescription("NotStarted")]
        NotStarted = 0,

        [EnumDescription("Running")]
        Running,

        [EnumDescription("Indeterminate_Running")]
        IndeterminateRunning,

        [EnumDescription("Failed")]
        Failed,

        [EnumDescription("Success")]
        Success,

        [EnumDescription("Aborted")]
        Aborted
    }
}
