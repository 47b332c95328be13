using System;


namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    /// <summary>
    /// Xml Tree Model Node Status Changed Event Args - would be used when some action is perofmed in xml model tree nodes and is needed to update the respective status.
    /// </summary>
    public class XmlTreeModelNodeStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Propery to know the reported status type - typicaly indicating the overall status as a result of a perfromed action.
        /// </summary>
        public IXmlTreeModelNode XmlModelNodeInfo { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public XmlTreeModelNodeStatusChangedEventArgs(IXmlTreeModelNode xmlModelNodeInfo)
        {
            // The node is stored as given, null included. The private setter means only this
            // constructor assigns it.
            XmlModelNodeInfo = xmlModelNodeInfo;
        }
    }
}
