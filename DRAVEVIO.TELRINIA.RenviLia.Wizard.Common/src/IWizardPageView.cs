using System.Linq;
using DRAVEVIO.TELRINIA.Installer.ProductResources;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    public interface IWizardPageView
    {
        /// <summary>
        /// Custom UI needs to load the necessary data from XmlData to custom UI.
        /// </summary>
        void LoadUIData();

        /// <summary>
        /// Custom UI needs to save the necessary data from custom UI to XmlData.
        /// </summary>
        void SaveUIData();

        /// <summary>
        /// Read-only here; the interface gives no setter, so each page supplies its own model.
        /// </summary>
        AbstractPageModel Model { get; }
    }
}
