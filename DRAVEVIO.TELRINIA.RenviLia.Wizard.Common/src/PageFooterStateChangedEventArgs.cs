using System;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    /// <summary>
    /// Extends eventargs for wizard footer
    /// </summary>
    public class PageFooterStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the value of the page footer information data
        /// </summary>
        public IWizardPageFooterInfo PageFooterInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageFooterStateChangedEventArgs"/> class
        /// </summary>
        /// <param name="pageFooterInfo">(required) - Control's Footer information</param>
        public PageFooterStateChangedEventArgs(IWizardPageFooterInfo pageFooterInfo)
        {
            // This stores a reference, not a copy, so handlers see any later changes the page
            // makes to its footer.
            PageFooterInfo = pageFooterInfo;
        }
    }
}
