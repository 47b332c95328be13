namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common
{
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

    /// <summary>
    /// Command types that can be passed as command line arguments
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Package scope command
        /// </summary>
        [EnumDescription("/d")]
        PackageScope,

        /// <summary>
        /// Install command
        /// </summary>
        [EnumDescription("/i")]
        Install,

        /// <summary>
        /// Language command
        /// </summary>
        [EnumDescription("/l")]
        Language,

        /// <summary>
        /// License comamnd 
        /// </summary>
        [EnumDescription("/lic")]
        License,

        /// <summary>
        /// Option type command (full/custom)
        /// </summary>
        [EnumDescription("/op")]
        OptionType,

        /// <summary>
        /// Trigger type (Fullui, silent, mini)
        /// </summary>
        [EnumDescription("/t")]
        TriggerType,

        /// <summary>
        /// Wizard display page command.
        /// </summary>
        [EnumDescription("/w")]
        WizardPage,

        /// <summary>
        /// Display result command
        /// </summary>
        [EnumDescription("/r")]
        DisplayResult,

        /// <summary>
        /// Ab version description command
        /// </summary>
        [EnumDescription("/v")]
        ABVersionDescriptionFile,

        /// <summary>
        /// Update manifest command.
        /// </summary>
        [EnumDescription("/u")]
        UpdateManifestFile,

        /// <summary>
        /// Copy package for offline installation command.
        /// </summary>
        [EnumDescription("/c")]
        CopyForOfflineInstallation,

        /// <summary>
        /// Previous product install check command.
        /// </summary>
        [EnumDescription("/pp")]
        IsAllPreviousProductChecked
    }

    /// <summary>
    /// Wizard Type
    /// </summary>
    public enum WizardType
    {
        /// <summary>
        /// Values are implicit, 0 for Start up to 5 for NoWizard, so inserting a member renumbers
        /// every member after it.
        /// </summary>
        Start,
        Option,
        License,   // ask whether user agree license
        Progress,
        Finish,
        NoWizard
    }

    /// <summary>
    /// None is -1 to mean no page. Start is 0 and the rest follow in declaration order.
    /// </summary>
    public enum WizardPageType
    {
        None = -1,
        Start,
        Intermediate,
        Download,
        Processing,
        Finish,
        MaintenanceStart,
        OptionsPage,
        ProcessingUninstall,
        MaintenanceFinish
    }

    /// <summary>
    /// Trigger
    /// </summary>
    public enum TriggerType
    {
        FullUI,     // full wizard pages, interact with user throughout the installation
        Silent,     // no wizard page displayed only progress dialog
        RunOnce,    // doesn't display any UI if download has been finished last time 
        PartialUI,  // start from option page (for the option page it is last download selections)
        Relaunch    //It's used for tell drenvilia it's a launch via command line or via product to install.
    }

    /// <summary>
    /// Option set type
    /// </summary>
    public enum OptionSetType
    {
        /// <summary>
        /// The description is the display text; Nothing shows as "None".
        /// </summary>
        [EnumDescription("Default Installation")]
        Default,
        [EnumDescription("Customized Installation")]
        Custom,
        [EnumDescription("Basic Edition")]
        BasicEdition,
        [EnumDescription("Premium Edition")]
        PremiumEdition,
        [EnumDescription("Standard Edition")]
        StandardEdition,
        [EnumDescription("None")]
        Nothing
    }

    public enum InstallType
    {
        /// <summary>
        /// Install and Uninstall both carry "Custom", so the description alone does not tell them
        /// apart.
        /// </summary>
        [EnumDescription("Custom")]
        Install,
        [EnumDescription("Update")]
        Update,
        [EnumDescription("Custom")]
        Uninstall,
        [EnumDescription("DownloadOnly")]
        DownloadOnly,
        [EnumDescription("None")]
        Nothing
    }

    /// <summary>
    /// DRenviLia workflow types.
    /// </summary>
    public enum WizardWorkflowTypes 
    {
        /// <summary>
        /// None is -1 and InstallOnline is fixed at 0. Later members count up from there, so
        /// reordering changes their numbers.
        /// </summary>
        None = -1,
        InstallOnline= 0,
        DownloadOfflineData,
        InstallOffline,
        UninstallAll,
        RepairAll,
        Modify,
        InstallAdditionalTools,
        DownloadOfflineAdditionalTools,
        BrowseandInstallPackage,
        InstallOfflineAdditionalTools
    };
}
