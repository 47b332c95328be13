using System.Drawing;

namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common
{
    /// <summary>
    /// Interface to define the Wizard Page Header information
    /// </summary>
    public interface IWizardPageHeaderInfo
    {
        /// <summary>
        /// Image and title shown in the page header.
        /// </summary>
        Image BannerImage { get; }
        string PageTitle { get; }
    }
}
