namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    /// <summary>
    /// NoWizard runs without a window.
    /// </summary>
    public enum WizardType
    {
        Start,
        Option,
        License,
        Progress,
        Finish,
        NoWizard //Means wizard not enable, will used with no window
    }
}
