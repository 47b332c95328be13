namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    // The trigger type can be passed in from command line or given by the user directly
    public enum TriggerType
    {
        /// <summary>
        /// FullUI shows every page; the other values change how much UI runs.
        /// </summary>
        FullUI,
        Silent,
        RunOnce,
        PartialUI,
        Relaunch
    }
}
