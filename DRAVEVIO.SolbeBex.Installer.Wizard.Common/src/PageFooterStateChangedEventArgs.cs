/*
 * Event data for AbstractPageModel.OnPageFooterStateChanged, carrying footer info that is fixed at
 * construction.
 */
namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    using System;

    public class PageFooterStateChangedEventArgs : EventArgs
    {
        public IWizardPageFooterInfo PageFooterInfo { get; private set; }

        public PageFooterStateChangedEventArgs(IWizardPageFooterInfo pageFooterInfo)
        {
            PageFooterInfo = pageFooterInfo;
        }
    }
}
