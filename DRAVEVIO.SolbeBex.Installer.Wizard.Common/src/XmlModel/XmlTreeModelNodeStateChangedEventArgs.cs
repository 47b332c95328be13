using System;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    /// <summary>
    ///     Event arguments for XmlTreeMode node state change event
    /// </summary>
    public class XmlTreeModelNodeStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The node whose check state changed, after parents and children were updated.
        /// </summary>
        public IXmlTreeModelNode XmlModelNodeInfo { get; private set; }
        public XmlTreeModelNodeStateChangedEventArgs(IXmlTreeModelNode xmlModelNodeInfo)
        {
            // Kept as given; may be any node type.
            this.XmlModelNodeInfo = xmlModelNodeInfo;
        }
    }
}
