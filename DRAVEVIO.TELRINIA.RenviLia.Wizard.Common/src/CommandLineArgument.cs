using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using System.IO;

namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    /// <summary>
    ///  The CommandLineArgument class is a singleton used for reading 
    ///  the command line arguments used to launch the wizard. 
    /// </summary>
    public sealed class CommandLineArgument
    {

        #region PRIVATE FIELDS

        /// <summary>
        /// Created lazily by Instance without a lock, so the first access is expected to come from
        /// a single thread.
        /// </summary>
        private static CommandLineArgument _cmdLineArgsObject;

        /// <summary>
        /// Kept as raw text and parsed again on every read of SoftwareUpdateOptions.
        /// </summary>
        private string _updateOptions;
        #endregion

        #region CONSTRUCTORS

        static CommandLineArgument()
        {
        }

        /// <summary>
        /// The private constructor of the singleton class
        /// </summary>
        private CommandLineArgument()
        {

        }
        #endregion

        #region Properties        

        /// <summary>
        /// Gets Command Line Argument in the string format.
        /// </summary>
        public string CommandLineArgs { get; private set; }

        /// <summary>
        /// Gets the value of the path of OptionDescriptions folder from which the wizard is installed.
        /// </summary>
        public string OptionDescriptionsFolderPath { get; private set; }

        /// <summary>
        ///  Gets the value of the path of the foler where the packages are extracted. 
        /// </summary>
        public string PackagesExtractedFolderPath { get; private set; }

        /// <summary>
        /// Gets a value indicating whether software updated installation
        /// </summary>
        public bool IsAbSoftwareUpdatesInstallation { get; private set; }

        /// <summary>
        /// Gets a value indicating whether one click update installation
        /// </summary>
        public bool IsOneClickUpdateInstallation { get; private set; }

        /// <summary>
        /// Gets the software update options gor ab software updated installation 
        /// </summary>
        public IDictionary<Guid, Version> SoftwareUpdateOptions
        {
            get
            {
                // Each read returns a new dictionary; if the text is empty or parsing fails, the
                // result is empty, never null.
                IDictionary<Guid, Version> optionIdsAndVersions = new Dictionary<Guid, Version>();

                try
                {
                    if (!string.IsNullOrEmpty(this._updateOptions))
                    {
                        optionIdsAndVersions = this.ParseComponents(this._updateOptions);
                    }
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogError(ex);
                }

                return optionIdsAndVersions;
            }
        }

        internal IDictionary<Guid, Version> ParseComponents(string componentsStringArray)
        {
            Dictionary<Guid, Version> optionIdsAndVersions = new Dictionary<Guid, Version>();

            try
            {
                string[] optionIdAndVersion = componentsStringArray.Split(';');

                foreach (var option in optionIdAndVersion)
                {
                    string[] optionItem = option.Split(':');

                    if (optionItem.Length == 2)
                    {
                        optionIdsAndVersions.Add(new Guid(optionItem[0]), new Version(optionItem[1]));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
            }

            return optionIdsAndVersions;
        }

        /// <summary>
        /// Gets Version Check Xml File Path
        /// </summary>
        public string VersionCheckXmlFilePath { get; private set; }

        /// <summary>
        /// Gets update manifest file path
        /// </summary>
        public string UpdateManifestFile { get; private set; }

        /// <summary>
        /// Gets the value of whether the install is an update or an uninstall.
        /// </summary>
        public InstallType TypeOfInstall { get; private set; }

        /// <summary>
        /// Gets the value of the selected language as read from the command line args.
        /// </summary>
        public string SelectedLanguage { get; private set; }

        /// <summary>
        /// Gets the value indicating if the user has accepted License or not. This value is read 
        /// from the command line args only.
        /// </summary>
        public bool IsLicenseAccepted { get; private set; }

        /// <summary>
        /// Gets the value indicating the selected option type i.e. Basic/Premium/Standard/Custom
        /// </summary>
        public OptionSetType OptionSetSelected { get; private set; }

        /// <summary>
        /// Gets the value indicating whether the Wizard is in silent mode or the User interactive mode. 
        /// </summary>       
        public TriggerType TypeOfTrigger { get; private set; }

        /// <summary>
        /// Gets the value indicating which Wizard is to be displayed.  Used while starting multiple wizards.
        /// </summary>
        public WizardType TypeOfWizard { get; private set; }

        /// <summary>
        /// Gets the value indicating if result is to be displayed after the Installer is done.
        /// </summary>
        public bool IsDisplayResult { get; private set; }

        /// <summary>
        /// Gets a value indicating whether we need to create a copy of the installater and evrything for the offline installation 
        /// </summary>
        public bool IsPrepareForOfflineInstallation { get; set; }

        /// <summary>
        /// Gets a value indicating whether we have to install from the offline installation 
        /// </summary>
        public bool IsOfflineInstallation { get; set; }

        /// <summary>
        /// Gets a value which sets that all the previous version are selected 
        /// while uoging for the UI and install client interface 
        /// </summary>
        public bool IsAllPreviousProductChecked { get; set; }
        #endregion

        #region STATIC METHODS

        /// <summary>  
        /// Gets an instance of the singleton object. Used to access all non static members.
        /// </summary>
        public static CommandLineArgument Instance
        {
            get
            {
                return _cmdLineArgsObject ?? (_cmdLineArgsObject = new CommandLineArgument());
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// To Check if the Installation is to be performed in silent mode or to display interface 
        /// to the user for performing installation.
        /// </summary>
        public bool IsInstallationSilent
        {                                                                
            get
            {                
                // Silent mode applies only when an option descriptions folder is set and the
                // install type is Install or Uninstall; Update and DownloadOnly are never silent.
                if (!string.IsNullOrEmpty(this.OptionDescriptionsFolderPath))
                {                    
                    if (this.TypeOfInstall.Equals(InstallType.Install) ||
                        this.TypeOfInstall.Equals(InstallType.Uninstall))
                    {                        
                        return this.TypeOfTrigger.Equals(TriggerType.Silent);
                    }                    
                }
                
                return false;
            }
        }

        /// <summary>
        /// Creates the object by reading all command line arguments.
        /// </summary>
        /// <param name="cmdLineArg"></param>
        public void CreateArgs(string cmdLineArg)
        {
            this.CommandLineArgs = cmdLineArg;
            //Split the commnadline args with , delimiter and pass to the splitstring method 
            char[] delimiter = new char[] { ',' };
            // Arguments are separated by commas, so a value that contains a comma, such as a path,
            // gets cut off at the comma.
            string[] keysWithValues = this.CommandLineArgs.Split(delimiter);

            //Iterate through all the values in the command line arguments. Since not all of them will
            //be present programatically check if the values are present before accessing.
            //Divide all the values into set of KeyWithValue.
            foreach (CommandType type in Enum.GetValues(typeof(CommandType)))
            {
                string enumDesc = Utility.GetEnumDescriptionFrom(type);
                // Each key is matched by prefix on the lowercased argument. When several arguments
                // match, the first one wins, and a key that is a prefix of another key can pick up
                // the wrong argument.
                string findItem = keysWithValues.ToList().FirstOrDefault(objKey => objKey.ToLower().StartsWith(enumDesc));
                // If an argument is missing, its value is empty, and every case below still runs
                // and sets its default.
                string cmdVal = !string.IsNullOrEmpty(findItem) ? findItem.Substring(enumDesc.Trim().Length) : string.Empty;

                //split the key and value pair
                cmdVal = !string.IsNullOrEmpty(cmdVal) ? (cmdVal.Trim().StartsWith(":") ? cmdVal.Trim().Substring(1).ToLower() : cmdVal.Trim().ToLower()) : cmdVal;

                switch (type)
                {
                    case CommandType.OptionsDescriptionsCommandLinePath:
                        
                        this.OptionDescriptionsFolderPath = cmdVal;
                        break;

                    case CommandType.Install:
                        this.TypeOfInstall = (cmdVal == InstallType.Install.ToString().ToLower()) ?
                            InstallType.Install : ((cmdVal == InstallType.Update.ToString().ToLower()) ?
                            InstallType.Update : ((cmdVal == InstallType.Uninstall.ToString().ToLower()) ?
                            InstallType.Uninstall : ((cmdVal == InstallType.DownloadOnly.ToString().ToLower()) ?
                            InstallType.DownloadOnly : InstallType.None))); //Default value of install type is InstallType.None.
                        break;

                    case CommandType.Language:
                        // No language given leaves the value empty. "zh" maps to "zh-CHS", and any
                        // other unlisted code falls back to "en".
                        this.SelectedLanguage = string.IsNullOrEmpty(cmdVal) ? string.Empty : ((cmdVal.Equals("en") || cmdVal.Equals("fr") || cmdVal.Equals("de") || cmdVal.Equals("es")) ? cmdVal : cmdVal.Equals("zh") ? "zh-CHS" : "en");
                        break;

                    case CommandType.License:
                        // Only the exact value "y" counts as yes; anything else, including a
                        // missing argument, is no.
                        this.IsLicenseAccepted = (cmdVal == "y") ? true : false;
                        break;

                    case CommandType.OptionType:
                        // An empty value gives OptionTypeNone, but an unrecognised value gives
                        // Basic.
                        this.OptionSetSelected = (string.IsNullOrEmpty(cmdVal)) ? OptionSetType.OptionTypeNone :
                            ((cmdVal.Equals("custom") ? OptionSetType.OptionTypeCustom :
                            (cmdVal.Equals("basic") ? OptionSetType.OptionTypeBasic :
                            (cmdVal.Equals("premium") ? OptionSetType.OptionTypePremium :
                            (cmdVal.Equals("standard") ? OptionSetType.OptionTypeStandart :
                            OptionSetType.OptionTypeBasic)))));//Default value of optionset selected is Basic.
                        break;

                    case CommandType.TriggerType:
                        this.TypeOfTrigger = (cmdVal == TriggerType.Silent.ToString().ToLower()) ? TriggerType.Silent :
                            (cmdVal == TriggerType.RunOnce.ToString().ToLower() ? TriggerType.RunOnce :
                            (cmdVal == TriggerType.PartialUI.ToString().ToLower() ? TriggerType.PartialUI :
                            (cmdVal == TriggerType.Relaunch.ToString().ToLower() ? TriggerType.Relaunch : TriggerType.Manual)));//Default value of trigger type is Manual.
                        break;

                    case CommandType.WizardPage:
                        this.TypeOfWizard = (cmdVal == WizardType.Start.ToString().ToLower()) ? WizardType.Start :
                            (cmdVal == WizardType.Option.ToString().ToLower() ? WizardType.Option :
                            (cmdVal == WizardType.License.ToString().ToLower() ? WizardType.License :
                            (cmdVal == WizardType.Progress.ToString().ToLower() ? WizardType.Progress :
                            (cmdVal == WizardType.Finish.ToString().ToLower() ? WizardType.Finish : WizardType.InvalidWizard))));//Default value of wizard type is InvalidWizard.
                        break;

                    case CommandType.DisplayResult:
                        this.IsDisplayResult = (cmdVal == "y") ? true : false;
                        break;

                    case CommandType.VersionCheckXmlFile:
                        if (!string.IsNullOrEmpty(cmdVal))
                        {
                            // A rooted path is kept only if the file exists, otherwise it is
                            // cleared. A relative path is resolved against the startup folder
                            // without checking that the file exists.
                            if (Path.IsPathRooted(cmdVal))
                            {
                                this.VersionCheckXmlFilePath = Utility.IsFileExists(cmdVal) ? cmdVal : string.Empty;
                            }
                            else
                            {
                                this.VersionCheckXmlFilePath = Path.GetFullPath(Path.Combine(Application.StartupPath, cmdVal));
                            }

                            break;
                        }
                        else
                        {
                            // With no argument given, the path comes from the app settings entry,
                            // taken relative to the executable's folder.
                            this.VersionCheckXmlFilePath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),Utility.GetValueFromAppSettings(Constants.ConfigKey_VersionCheckXMLFile)));
                            break;
                        }

                    case CommandType.UpdateManifestFile:
                        if (!string.IsNullOrEmpty(cmdVal))
                        {
                            if (Path.IsPathRooted(cmdVal))
                            {
                                this.UpdateManifestFile = Utility.IsFileExists(cmdVal) ? cmdVal : string.Empty;
                            }
                            else
                            {
                                this.UpdateManifestFile = Path.GetFullPath(Path.Combine(Application.StartupPath, cmdVal));
                            }

                            break;
                        }
                        else
                        {
                            // With no argument given, the wizard falls back to "update.manifest"
                            // in the startup folder.
                            this.UpdateManifestFile = Path.GetFullPath(Path.Combine(Application.StartupPath, "update.manifest"));
                            break;
                        }
                    case CommandType.CopyForOfflineInstallation:
                        this.IsPrepareForOfflineInstallation = (cmdVal == "y") ? true : false;
                        break;

                    case CommandType.IsAllPreviousProductChecked:
                        this.IsAllPreviousProductChecked = (cmdVal == "y") ? true : false;
                        break;

                    case CommandType.EnableDiskCalculationLogs:
                        // This sets a static flag on Utility, so it changes behaviour outside this
                        // object.
                        Utility.EnableInstallSizeCalculation = (cmdVal == "y") ? true : false;
                        break;

                    case CommandType.PackagesExtractedCommandLinePath:
                        this.PackagesExtractedFolderPath = cmdVal;
                        break;

                    case CommandType.IsAbUpdatesInstallation:
                        this.IsAbSoftwareUpdatesInstallation = (cmdVal == "y") ? true : false;
                        break;

                    case CommandType.UpdateOptions:
                        this._updateOptions = cmdVal;
                        break;

                    case CommandType.OneClickUpdate:
                        this.IsOneClickUpdateInstallation = (cmdVal == "y") ? true : false;
                        break;
                }
            }
        }

        /// <summary>
        /// To ensure that the mandatory command line arguments are set form the commandline. 
        /// </summary>
        /// <returns>true if valid command line arguments else false.</returns>
        public bool IsMandatoryCmdLineArgsValuesSet()
        {
            var isValidCmdLineArgs = false;

            // Software-update installs take priority over one-click updates. Every other launch is
            // accepted without checking anything.
            if (this.IsAbSoftwareUpdatesInstallation)
            {
                isValidCmdLineArgs = this.SoftwareUpdateOptions.Count > 0 && this.TypeOfInstall == InstallType.Install;
            }
            else if (this.IsOneClickUpdateInstallation)
            {
                // One-click updates need both paths to exist, the Install type, and English as the
                // language.
                isValidCmdLineArgs =
                  !string.IsNullOrEmpty(this.VersionCheckXmlFilePath) &&
                  !string.IsNullOrEmpty(this.OptionDescriptionsFolderPath) && File.Exists(this.VersionCheckXmlFilePath) &&
                  Directory.Exists(this.OptionDescriptionsFolderPath) &&
                  this.TypeOfInstall == InstallType.Install &&
                  this.SelectedLanguage == "en";
            }
            else
            {
                isValidCmdLineArgs = true;
            }

            return isValidCmdLineArgs;
        }

        /// <summary>
        /// To check if the option description is valid. 
        /// </summary>
        /// <param name="optionDescriptionsFolderPath">string containing the option descriptions folder path.</param>
        /// <returns>true if option description is valid else false.</returns>
        public bool IsPackageScopeValid(string optionDescriptionsFolderPath)
        {
            // This overwrites the folder parsed from the command line even when the new value
            // turns out to be invalid.
            this.OptionDescriptionsFolderPath = optionDescriptionsFolderPath;
            
            return (!string.IsNullOrEmpty(this.OptionDescriptionsFolderPath) && 
                Utility.IsDirectoryExists(this.OptionDescriptionsFolderPath));
        }

        #endregion
    }
}
