namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common
{
    /// <summary>
    ///  Interface to define the Wizard Page View
    /// </summary>
    public interface IWizardPageView
    {
        /// <summary>
        /// The page's data model; LoadUIData fills the controls from it and SaveUIData writes back
        /// to it.
        /// </summary>
        AbstractPageModel Model{ get; }
        /// <summary>
        /// Init the Wizard Page with Data
        /// </summary>
        void LoadUIData();

        /// <summary>
        /// Save the Wizard Page data to the Data Model
        /// </summary>
        void SaveUIData();
    }
}
