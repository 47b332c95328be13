namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    /// <summary>
    /// FullUI is 0, so it is the default value.
    /// </summary>
    public enum TriggerType
    {
        FullUI = 0,
        Silent,
        RunOnce,
        PartialUI, /* Only visualize selected pages of the wizard */
        Relaunch,
    }
}
