/*
 * Supplies the banner image and title that head a wizard page.
 */
using System.Drawing;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    public interface IWizardPageHeaderInfo
    {
        Image BannerImage { get; }
        string PageTitle { get; }
    }
}
