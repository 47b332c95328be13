namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
	#region using directives

	using System;

    #endregion

    /// <summary>
	/// Provides information on XmlTreeModelNodeStatusChanged event.
	/// </summary>
	public class XmlTreeModelNodeStatusChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlTreeModelNodeStatusChangedEventArgs"/> class.
		/// </summary>
		/// <param name="xmlModelNodeInfo">The Xml model node information.</param>
		public XmlTreeModelNodeStatusChangedEventArgs(
			IXmlTreeModelNode xmlModelNodeInfo)
		{
			// Holds the node whose status changed. No null check is done, so the value is stored
			// exactly as passed.
			this.XmlModelNodeInfo = xmlModelNodeInfo;
		}

		/// <summary>
		/// Gets the Xml model node information.
		/// </summary>
		/// <value>
		/// The Xml model node information.
		/// </value>
		public IXmlTreeModelNode XmlModelNodeInfo { get; private set; }
	}
}
