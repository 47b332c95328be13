/*
 * Parses the installer's comma-separated command line into typed settings held by one shared
 * instance. CreateArgs stores the raw string, then loops over each CommandType value. For each it
 * finds the first argument that starts with that type's description text, strips the prefix and an
 * optional colon, lowercases the rest and maps it to the matching property. IsInstallationSilent
 * and IsPackageScopeValid read those parsed values, so CreateArgs has to run first.
 */
namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DRAVEVIO.SolbeBex.Installer.Utilities;

    public sealed class CommandLineArgument
    {
        /// <summary>
        /// Backing field for Instance: it is created on the first access and reused after that.
        /// </summary>
        private static CommandLineArgument _cmdLineArgsObject;

        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        private CommandLineArgument()
        {            
        }

        /// <summary>
        /// Full set of arguments specified at the command line, or via other mechanism.
        /// </summary>
        public string CommandLineArgs { get; private set; }

        /// <summary>
        /// The following are the set of variable types available which will be collected from the 
        /// specified args.
        /// </summary>
        public string PackageScope { get; private set; }

        public string ABVersionDescriptionFile { get; private set; }

        public string UpdateManifestFile { get; private set; }

        public InstallType TypeOfInstall { get; private set; }

        public string SelectedLanguage { get; private set; }

        public bool IsLicenseAccepted { get; private set; }

        public OptionSetType OptionSetSelected { get; private set; }

        public TriggerType TypeOfTrigger { get; private set; }

        public WizardType TypeOfWizard { get; private set; }
        
        public bool IsDisplayResult { get; private set; }

        public bool IsPrepareForOfflineInstallation { get; set; }

        public bool IsOfflineInstallation { get; set; }

        public bool IsAllPreviousProductChecked { get; set; }

        /// <summary>
        /// Component ids taken from the exclude-from-uninstall switch. It is null before the first
        /// CreateArgs call and is replaced by a new empty list at the start of every call.
        /// </summary>
        public List<Guid> ListExcludeComponentInstallData;

        public static CommandLineArgument Instance
        {
            get { return _cmdLineArgsObject ?? (_cmdLineArgsObject = new CommandLineArgument()); }
        }

        /// <summary>
        /// Property to know whether wizard is launched in a silent mode or not.
        /// </summary>
        public bool IsInstallationSilent
        {
            // True only when the package scope is not empty, the install type is Install or
            // Uninstall, and the trigger is Silent. An Update run with a silent trigger still
            // returns false.
            get
            {
                if (!string.IsNullOrEmpty(PackageScope))
                {
                    if (TypeOfInstall.Equals(InstallType.Install) || TypeOfInstall.Equals(InstallType.Uninstall))
                    {
                        return TypeOfTrigger.Equals(TriggerType.Silent);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Each switch handled below is reassigned on every call, whether present or not, so
        /// parsing a second string overwrites the first. A null argument throws at Split.
        /// </summary>
        public void CreateArgs(String cmdLineArg)
        {
            CommandLineArgs = cmdLineArg;
            char[] delim = {','};
            // Because the split is on commas only, a value cannot contain a comma, so lists inside
            // a value use semicolons, as the exclude case does.
            var argumentList = cmdLineArg.Split(delim);

            ListExcludeComponentInstallData = new List<Guid>();
            #region Loop based on each command type.
            foreach (CommandType type in Enum.GetValues(typeof(CommandType)))
            {
                var enumDesc = Utility.GetEnumDescriptionFrom(type);
                // Only the argument is lowercased before the prefix test, and the description is
                // compared as returned. The first matching argument wins, so a repeat of the same
                // switch is ignored.
                var findItem = argumentList.ToList().FirstOrDefault(objKey => (objKey.ToLower().StartsWith(enumDesc)));
                // Cuts the description's length off the original argument. Example: description
                // "lang" and argument "Lang:FR" leave ":FR", which the next line trims, strips of
                // the colon and lowercases to "fr".
                var cmdVal = (!string.IsNullOrEmpty(findItem)) ? findItem.Substring(enumDesc.Trim().Length) : string.Empty;
                //Remove ":" if exist
                cmdVal = !string.IsNullOrEmpty(cmdVal) ? cmdVal.Trim().StartsWith(":") ? cmdVal.Trim().Substring(1).ToLower() : cmdVal.Trim().ToLower() : cmdVal;

                #region fill parameter based on command type.
                switch (type)
                {
                    case CommandType.PackageScope:
                        // Without a value, the first argument is used if it names an existing
                        // directory, so a bare path given first works as the scope. Otherwise the
                        // scope is empty.
                        PackageScope = (String.IsNullOrEmpty(cmdVal)) ? (Utility.IsDirectoryExists(argumentList[0]))
                                                                            ? argumentList[0] : String.Empty : cmdVal;
                        break;
                    case CommandType.Install:
                        // Any value that is not recognised, including an absent switch, falls
                        // through to Nothing.
                        TypeOfInstall = ((cmdVal == "install")
                                            ? InstallType.Install
                                                : (cmdVal == "update") ? InstallType.Update
                                                    : (cmdVal == "uninstall") ? InstallType.Uninstall :
                                                    (cmdVal == "downloadonly") ? InstallType.DownloadOnly : InstallType.Nothing);
                        break;
                    case CommandType.Language:
                        // An absent value gives empty. en, fr, de and es are kept as they are, zh
                        // becomes zh-CHS, and any other code becomes en.
                        SelectedLanguage = (String.IsNullOrEmpty(cmdVal)) ? String.Empty : ((cmdVal.Equals("en") || cmdVal.Equals("fr") || cmdVal.Equals("de") || cmdVal.Equals("es")) ? cmdVal : cmdVal.Equals("zh") ? "zh-CHS" : "en");
                        break;
                    case CommandType.License:
                        // Only the value y counts as acceptance, and since values are lowercased,
                        // Y matches too.
                        IsLicenseAccepted = (cmdVal == "y");
                        break;
                    case CommandType.OptionType:
                        OptionSetSelected =
                            (String.IsNullOrEmpty(cmdVal))
                                ? OptionSetType.Nothing
                                : ((cmdVal.Equals("professional"))
                                        ? OptionSetType.ProfessionalEdition
                                        : (cmdVal.Equals("premium")) ? OptionSetType.PremiumEdition
                                            : (cmdVal.Equals("standard")) ? OptionSetType.StandardEdition
                                                : OptionSetType.Nothing);
                        break;
                    case CommandType.TriggerType:
                        // An absent or unknown value gives FullUI rather than an error.
                        TypeOfTrigger = ((cmdVal == "silent")
                                            ? TriggerType.Silent
                                                : (cmdVal == "runonce") ? TriggerType.RunOnce
                                                    : (cmdVal == "partialui") ? TriggerType.PartialUI
                                                        : (cmdVal == "relaunch") ? TriggerType.Relaunch : TriggerType.FullUI);
                        break;
                    case CommandType.WizardPage:
                        // An absent or unknown value gives NoWizard.
                        TypeOfWizard = ((cmdVal == "start")
                                            ? WizardType.Start
                                                : (cmdVal == "option") ? WizardType.Option
                                                    : (cmdVal == "license") ? WizardType.License
                                                        : (cmdVal == "progress") ? WizardType.Progress
                                                            : (cmdVal == "finish") ? WizardType.Finish : WizardType.NoWizard);
                        break;
                    case CommandType.DisplayResult:
                        IsDisplayResult = (cmdVal == "y");
                        break;
                    case CommandType.ABVersionDescriptionFile:
                        if (!String.IsNullOrEmpty(cmdVal))
                        {
                            // A rooted path is kept only if the file exists, otherwise the
                            // property is empty. A relative path is resolved against the startup
                            // folder without any existence check. The path was already lowercased
                            // by the value cleanup above.
                            if (Path.IsPathRooted(cmdVal))
                            {
                                ABVersionDescriptionFile = (Utility.IsFileExists(cmdVal)) ? cmdVal : String.Empty;
                            }
                            else
                            {
                                ABVersionDescriptionFile = Path.GetFullPath(Path.Combine(Application.StartupPath, cmdVal));
                            }
                        }
                        else
                        {
                            // Without the switch, the file name is read from the application
                            // settings key and resolved in the executable's folder.
                            ABVersionDescriptionFile = Path.GetFullPath(Path.Combine(
                                                    Path.GetDirectoryName(Application.ExecutablePath),
                                                    Utility.GetValueFromAppSettings(Constants.ConfigKey_VersionCheckXMLFile)));
                        }
                        break;
                    // Same rules as the version description file, except that the default is
                    // update.manifest in the startup folder.
                    case CommandType.UpdateManifestFile:
                        if (!String.IsNullOrEmpty(cmdVal))
                        {
                            if (Path.IsPathRooted(cmdVal))
                            {
                                UpdateManifestFile = (Utility.IsFileExists(cmdVal)) ? cmdVal : String.Empty;
                            }
                            else
                            {
                                UpdateManifestFile = Path.GetFullPath(Path.Combine(Application.StartupPath, cmdVal));
                            }
                        }
                        else
                        {
                            UpdateManifestFile = Path.GetFullPath(Path.Combine(Application.StartupPath, @"update.manifest"));
                        }
                        break;
                    case CommandType.CopyForOfflineInstallation:
                        IsPrepareForOfflineInstallation = (cmdVal == "y");
                        break;
                    case CommandType.IsAllPreviousProductChecked:
                        IsAllPreviousProductChecked = (cmdVal == "y");
                        break;
                    case CommandType.ExcludeFromUninstall:
                        if (!string.IsNullOrEmpty(cmdVal))
                        {
                            // Ids are separated by semicolons. Entries that are not valid GUIDs
                            // are dropped without notice, and duplicates are kept.
                            var arrayStr = cmdVal.Split(';');
                            foreach (string strId in arrayStr)
                            {
                                Guid componentId;
                                if (Guid.TryParse(strId, out componentId))
                                {
                                    ListExcludeComponentInstallData.Add(componentId);
                                }
                            }
                        }
                        break;
                }
                #endregion fill parameter based on command type.
            }
            #endregion Loop based on each command type.
        }

        /// <summary>
        /// Checks the parsed PackageScope property and returns true when it names an existing
        /// directory. Otherwise it prints an invalid-arguments message and returns false. When
        /// CommandLineArgs is empty, it returns true after printing that first message.
        /// </summary>
        public bool IsPackageScopeValid(string packScope)
        {
            if (string.IsNullOrEmpty(PackageScope) || !Utility.IsDirectoryExists(PackageScope))
            {
                Console.WriteLine(Environment.NewLine);
                Console.WriteLine(Properties.Resources.Invalid_command_line_args);
                if (!String.IsNullOrEmpty(CommandLineArgs))
                {
                    Console.WriteLine(Properties.Resources.Package_path_scope);                    
                    Console.WriteLine(Wizard.Common.Properties.Resources._1_Failed);
                }
                else
                {
                    return true;
                }
                return false;
            }
            return true;
        }
    }
}
