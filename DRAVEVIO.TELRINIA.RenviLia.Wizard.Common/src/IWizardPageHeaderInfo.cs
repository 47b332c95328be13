/*
 * Gives a wizard page header its banner image and title text.
 */
using System.Drawing;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    public interface IWizardPageHeaderInfo
    {
        Image BannerImage { get; }
        string PageTitle { get; }
    }
}
