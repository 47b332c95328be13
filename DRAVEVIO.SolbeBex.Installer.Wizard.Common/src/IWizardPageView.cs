/*
 * Pairs a wizard page view with its AbstractPageModel through load and save calls.
 */
namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    public interface IWizardPageView
    {
        AbstractPageModel Model { get; }
        void LoadUIData();

        //Persist data into model
        void SaveUIData();
    }
}
