/*
 * Wraps one package entry from a package description XML as an installer component that installs
 * and uninstalls the package by sending text commands to a silent package manager tied to a
 * profile. The constructor resolves the localized name and description, the download data, a
 * starting install status from the shared version checker, and the profile from the install
 * arguments. Install and CheckIsPackageInstalled first have the package manager write the
 * profile's installed packages to one shared InstalledPackages.xml file, and only then ask the
 * version checker. A static list shared by all instances records which profile that file currently
 * describes, so repeated checks skip the package-manager round trip; installing, or a direct
 * profile query, drops that record.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Timers;
    using DRAVEVIO.TELRINIA.DRenviLia.Core.Common;
    using DRAVEVIO.TELRINIA.DRenviLia.Core.Properties;
    using DRAVEVIO.TELRINIA.DRenviLia.Download.Downloads.Defs;
    using DRAVEVIO.TELRINIA.DRenviLia.Logging;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
    using DRAVEVIO.TELRINIA.Installer.DABLib.Helper;
    using DRAVEVIO.TELRINIA.Installer.ProductResources;
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.Helper;
    using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB;
    using Constants = DRAVEVIO.TELRINIA.DRenviLia.Utilities.Constants;
    using CodesysPackageComponent = DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.InstallerDB.CodesysPackageComponent;
    using Microsoft.Win32;

	/// <summary>
    /// Installer component document that holds installer xml component data.
    /// </summary>
	internal class CodesysPackageComponentDocument : InstallerComponentBase, IInstallerComponent2, IInstallerComponent, IInstallerCbpComponent
		{
			#region Members
			/// <summary>
			/// Name of the single file, in the installer data folder, that receives the
			/// installed-package list; every profile writes to this same file, so it describes only
			/// the profile queried last.
			/// </summary>
			private const string XMLFileName = "InstalledPackages.xml";
			/// <summary>
			/// First word of the command that asks the package manager to write a profile's
			/// installed packages to a file; the profile and the file path follow it, each quoted.
			/// </summary>
			private const string GetInstalledPackagesCommand = "installedpackages";
			/// <summary>
			/// First word of the install command; the profile, the silent flag, the package file
			/// path, the package id and the version follow it.
			/// </summary>
			private const string InstallPackagesCommand = "install";
			/// <summary>
			/// First word of the uninstall command; the profile, the silent flag, the quoted
			/// package id and the quoted version follow it.
			/// </summary>
			private const string UninstallPackageCommand = "Uninstall";
			/// <summary>
			/// This list is static, so it is shared by every component document in the process. It
			/// names the profile whose installed-package list is currently held in
			/// InstalledPackages.xml. A profile is added only after a successful query, so a failed
			/// query is tried again on the next check.
			/// </summary>
			private static List<string> lstProfilesInstalledPackagesLoaded;
			/// <summary>
			/// Wraps the profile, file paths and some ids in double quotes, so each can contain
			/// spaces inside the space-delimited command text.
			/// </summary>
			private const string quote = "\"";
			private Guid id;
			private string version;
			private string name;
			private string description;
			/// <summary>
			/// Must be non-null: the constructor and most methods read through it without a null
			/// check.
			/// </summary>
			private CodesysPackageComponent componentXml;
			private string descriptionFilePath;
			/// <summary>
			/// Set at construction from the version checker and overwritten by most paths through
			/// Install; the early already-installed and user-abort returns in Install leave it at
			/// None.
			/// </summary>
			private InstallStatus installStatus;
			/// <summary>
			/// Shared by Install and Uninstall; the running-instance prompts write it through ref.
			/// </summary>
			private bool isUserAbortedCurrentInstallation;
			private ComponentType compType = ComponentType.CodesysPackage;
			/// <summary>
			/// Stays empty until GetInstalledVersionForAdditionalPackage receives a result from the
			/// version checker.
			/// </summary>
			private string installedVersion = string.Empty;
			/// <summary>
			/// A field initializer, so the InstallerDataMgr singleton is read once, when the
			/// instance is created; a later change to that singleton property is not seen by this
			/// document.
			/// </summary>
			private IVersionChecker1 versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
			#endregion

			#region Constructor
			/// <summary>
			/// Initializes a new instance of the <see cref="CodesysPackageComponentDocument"/> class.
			/// </summary>
			/// <param name="comp">Component XML element object.</param>
			public CodesysPackageComponentDocument(CodesysPackageComponent comp)
			{
				this.componentXml = comp;
				// The static list is created by the first document constructed and is then kept
				// for the life of the process; other code here only clears it.
				if (lstProfilesInstalledPackagesLoaded == null)
				{
					lstProfilesInstalledPackagesLoaded = new List<string>();
				}

				// Without a General section, id stays Guid.Empty and version, name and description
				// stay null.
				if (this.componentXml.General != null)
				{
					// Throws if General.ID is not a valid Guid string; nothing in the constructor
					// catches it.
					this.id = new Guid(this.componentXml.General.ID);
					this.version = this.componentXml.General.Version.Trim();

					// A name containing '$' is treated as a key into the Strings table. For
					// example, "$12$" is trimmed to "12" and matched against each entry's id
					// printed in the current UI culture; the first match is localized.
					if (this.componentXml.General.Name.Contains('$'))
					{
						// Find returns null when no entry has that key, and the null is passed on
						// to the localizer as is.
						Text nameText = this.componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.componentXml.General.Name.Trim().Trim('$')));
						this.name = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(nameText);
					}
					else
					{
						this.name = this.componentXml.General.Name.Trim();
					}

					// Descriptions use the same '$' key rule as names.
					if (this.componentXml.General.Description.Contains('$'))
					{
						Text descriptionText = this.componentXml.Strings.ToList().Find(str => str.id.ToString(CultureInfo.CurrentUICulture).Equals(this.componentXml.General.Description.Trim().Trim('$')));
						this.description = InstallerModelHelper.GetLocalizedStringFromPkgDescXml(descriptionText);
						// The description may be a file path relative to the description file. If
						// so, it is made absolute against that file's folder, once that path is set.
						if (!string.IsNullOrEmpty(this.descriptionFilePath) && InstallerModelHelper.CheckDescriptionStringType(this.description, this.descriptionFilePath) == DescriptionStringType.FilePath)
						{
							this.description = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(this.descriptionFilePath), this.description));
						}
					}
					else
					{
						this.description = this.componentXml.General.Description.Trim();
					}
				}

				// Fills the Download* and InstallationSize properties, from this element or, when
				// it has no Download section, from the version description file.
				this.GetComponentDownloadInstallData();
				// Sets the starting CompInstallStatus from the version checker alone; the package
				// manager is not queried during construction.
				this.GetComponentInstallStatus();

				// The profile comes from a "profile" option in the install arguments. With no
				// arguments Profile stays null, and later commands are built with it as it is.
				if (!string.IsNullOrEmpty(this.componentXml.Package_Install.Arguments))
				{
					var argParser = new CommandLineParser(this.componentXml.Package_Install.Arguments);
					// Profile is assigned last, after the status check, so nothing in the
					// constructor depends on it.
					this.Profile = argParser.GetOptionValue("profile");
				}
			}
			#endregion

			#region Public Properties
			/// <summary>
			/// Gets or sets message to be displayed in UI.
			/// </summary>
			public string StatusMessage { get; set; }

			/// <summary>
			/// Gets or sets message to be displayed in download status column.
			/// </summary>
			public string DownloadStatusMessage { get; set; }

			/// <summary>
			/// Gets or sets component XML element object.
			/// </summary>
			public CodesysPackageComponent ComponentXml
			{
				get
				{
					return this.componentXml;
				}

				set
				{
					this.componentXml = value;
				}
			}

			/// <summary>
			/// Gets or sets Description file path.
			/// </summary>
			public string DescriptionFilePath
			{
				get
				{
					return this.descriptionFilePath;
				}

				set
				{
					this.descriptionFilePath = value;
				}
			}

			/// <summary>
			/// Gets download file name for this component.
			/// </summary>
			public string DownloadComponentName { get; private set; }

			/// <summary>
			/// Gets file URL for this component.
			/// </summary>
			public string DownloadComponentLink { get; private set; }

			/// <summary>
			/// Gets component Id. Uniquely identifies a component.
			/// </summary>
			public Guid Id
			{
				get
				{
					return this.id;
				}
			}

			/// <summary>
			/// Gets component version.
			/// </summary>
			public string Version
			{
				get
				{
					return this.version;
				}
			}

			/// <summary>
			/// Gets component name.
			/// </summary>
			public string Name
			{
				get
				{
					return this.name;
				}
			}

			/// <summary>
			/// Gets component description.
			/// </summary>
			public string Description
			{
				get
				{
					return this.description;
				}
			}

			/// <summary>
			/// Gets install key for the component.
			/// </summary>
			public string InstallKey
			{
				get
				{
					// The install key is the package id from the install-check section, not the
					// component Guid.
					return componentXml.Package_InstallCheck.PackageID;
				}
			}

			/// <summary>
			/// Gets component type.
			/// </summary>
			public ComponentType Type
			{
				get
				{
					return this.compType;
				}
			}

			/// <summary>
			/// Gets a value indicating whether this component is installed.
			/// </summary>
			public InstallStatus CompInstallStatus
			{
				get
				{
					return this.installStatus;
				}
			}

			/// <summary>
			/// Gets installed version of this component.
			/// </summary>
			public string CompInstalledVersion
			{
				get
				{
					return this.installedVersion;
				}
			}

			/// <summary>
			/// Gets or sets the hash key of the download file.
			/// </summary>
			public string DownloadComponentHashKey { get; set; }

			/// <summary>
			/// Gets or sets the size of the download file.
			/// </summary>
			public long DownloadComponentSize { get; set; }

			/// <summary>
			/// Gets or sets the installation size.
			/// </summary>
			public long InstallationSize { get; set; }

			/// <summary>
			/// Gets or sets the option ids.
			/// </summary>
			public string[] OptionIds { get; set; }

			/// <summary>
			/// Gets or sets the package manager profile name.
			/// </summary>
			public string Profile { get; set; }
			#endregion
			// end public properties

			#region Public Methods

			/// <summary>
			/// Install the component.
			/// </summary>
			public InstallStatus Install()
			{
				// Reset first, so an exception or failure below never reports a status left over
				// from an earlier call.
				this.installStatus = InstallStatus.None;
				int installCodesysPackageReturnValue;
				InstallStatusInfo dependencyInstallationStatus;
				string expectedPackageFileName;
				string packageFilePath;
				bool isSilentInstallationRequired;

				try
				{
					installCodesysPackageReturnValue = -1;

					Log.Detailed.LogInformation("Check Component is Installed : '{0}' of Id {1}, Version : {2} ***", this.name, this.Id, this.version);

					// Passing true makes an InvalidInfo check result count as not installed, so
					// the install still goes ahead.
					if (this.CheckIsPackageInstalled(true))
					{
						this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Already Installed component '{0}', Id: {1}, Version : {2}, PackageID: {3} Version: {4}", this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version);
						Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Already Installed component '{0}', Id: {1}, Version : {2}, PackageID: {3} Version: {4}", this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version));
						return InstallStatus.AlreadyInstalled;
					}
					
					// Both running-instance checks can set isUserAbortedCurrentInstallation through
					// ref. The field is reused across Install and Uninstall, so each check tests
					// it right after the call.
					Utility.ShowMsgIfInstanceIsRunning(string.Format(Resource.App_Running_Msg, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName)), ref isUserAbortedCurrentInstallation);
					if (isUserAbortedCurrentInstallation)
					{
						Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version));
						this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ", this.name, this.Id, this.version);
						return InstallStatus.InstallationFail;
					}

					Utility.ShowMsgIfPackageMgrInstanceRunning(Resource.PackageManager_Running_Msg, ref isUserAbortedCurrentInstallation, false);
					if (isUserAbortedCurrentInstallation)
					{
						Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Environment.NewLine + "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version));
						this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ", this.name, this.Id, this.version);
						return InstallStatus.InstallationFail;
					}

					dependencyInstallationStatus = this.CheckDependenciesAndInstall(this.componentXml.General.Dependency);

					// Only these three dependency statuses stop the install; any other status
					// returned by the dependency step lets it continue.
					if (dependencyInstallationStatus.InstallationStatus == InstallStatus.DependencyInstallationFail || dependencyInstallationStatus.InstallationStatus == InstallStatus.PrerequisiteNotInstalled || dependencyInstallationStatus.InstallationStatus == InstallStatus.FilesInstallationFail)
					{
						this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2}, ProductID: {3} Version: {4}", this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version);
						Log.Detailed.LogCriticalWithoutException(Environment.NewLine + this.StatusMessage + Environment.NewLine);
						return this.installStatus = dependencyInstallationStatus.InstallationStatus;
					}

					// The package file is looked up inside the folder its download was extracted
					// to. For example, a download "Lib.zip" with install file "Lib.package" gives
					// PackagesExtractedScopePath\Lib\Lib.package; without a Download section in
					// the XML, the name filled in by GetComponentDownloadInstallData is used
					// instead.
					expectedPackageFileName = Path.GetFileNameWithoutExtension(ComponentXml.Download != null ? ComponentXml.Download.FileName : this.DownloadComponentName);
					packageFilePath = Path.Combine(Path.Combine(InstallerDataMgr.Instance.PackagesExtractedScopePath, expectedPackageFileName), ComponentXml.Package_Install.FileName);

					if (!File.Exists(packageFilePath))
					{
						this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} PackageID: {3} Version: {4} ***", this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version);
						Log.Detailed.LogErrorWithoutException("\t Package File name mentioned in package description xml does not exist! The path computed being : {0}.", packageFilePath);
						return this.installStatus = InstallStatus.ExecFileNameNotSpecifiedInXML;
					}

					// Silent by default; a NONSILENT switch in the install arguments turns it off.
					// When arguments are present, a profile is required before anything is sent.
					isSilentInstallationRequired = true;
					if (!String.IsNullOrEmpty(ComponentXml.Package_Install.Arguments))
					{
						var argParser = new CommandLineParser(ComponentXml.Package_Install.Arguments);
						if (String.IsNullOrEmpty(Profile))
						{
							this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} PackageID: {3} Version: {4} ***", this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version);
							Log.Detailed.LogErrorWithoutException("\t Error in the Required argument \" Profile \" entry in package description xml");
							return this.installStatus = InstallStatus.RequiredCmdLineArgsNotSpecifiedInXML;
						}
						// Switches can be null when the arguments hold only options, so it is
						// tested before Contains.
						if (argParser.Switches != null)
						{
							if (argParser.Switches.Contains("NONSILENT"))
							{
								Log.Detailed.LogInformation("-----NON silent cmd line arg provided ------");
								isSilentInstallationRequired = false;
							}
						}
					}

					Log.Detailed.LogInformation(string.Format(CultureInfo.CurrentUICulture, "Installing component '{0}', id: {1}, version: {2}; package id: {3}, version: {4}...", this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version));
					installCodesysPackageReturnValue = PushCommandToSilentPackageManager(string.Format(CultureInfo.CurrentUICulture, "{0} {1} {2} {3} {4} {5}", InstallPackagesCommand, quote + Profile + quote, isSilentInstallationRequired, quote + packageFilePath + quote, componentXml.Package_InstallCheck.PackageID.Trim(), componentXml.Package_InstallCheck.Version.Trim()), Profile);
					// Whatever the outcome, the profile is dropped from the cache because its
					// installed list may have changed, so the next check asks the package manager
					// again.
					lstProfilesInstalledPackagesLoaded.Remove(Profile);
					 // 0 means the package manager instance reported Success for the command; any
					 // other value is a failure.
					 if(installCodesysPackageReturnValue == 0)
                     {
						// A silent install that returned 0 is reported as success without reading
						// the installed list again.
						if(isSilentInstallationRequired)
                        {
							 this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Installed component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
							Log.Detailed.LogInformation("Succesfully Installed component '{0}', Id: {1}, Version : {2}" + Environment.NewLine, this.name, this.Id, this.version);
							return this.installStatus = InstallStatus.InstallationSuccess;						
						}
						else
						{
							// A non-silent install is confirmed by reading the installed list
							// again; this re-queries the package manager because the profile was
							// just removed from the cache, and false makes InvalidInfo count as
							// installed.
							if(CheckIsPackageInstalled(false))
							{

							    this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Installed component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
							    Log.Detailed.LogInformation(Environment.NewLine + "Succesfully Installed component '{0}', Id: {1}, Version : {2}, PackageID: {3} Version: {4}" + Environment.NewLine, this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version);
							    return this.installStatus = InstallStatus.InstallationSuccess;

							}

							this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} PackageID: {3} Version: {4} ***", this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version);
							Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Failed Installing component '{0}', Id: {1}, Version : {2} PackageID: {3} Version: {4}" + Environment.NewLine, this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version);
							return this.installStatus = InstallStatus.InstallationFail;
								

						}
					 }
					

					// Reached only when the package manager returned a non-zero result.
					Log.Detailed.LogInformation("Exit code of silent package manager {0}:", installCodesysPackageReturnValue );
					this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
					Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "Failed Installing component '{0}', Id: {1}, Version : {2} " + Environment.NewLine, this.name, this.Id, this.version);
					return this.installStatus = InstallStatus.InstallationFail;
				}
				catch (Exception ex)
				{
					// Any exception ends in InstallationFail instead of reaching the caller.
					Log.Detailed.HandleException(ex, true);
					this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed Installing component '{0}', Id: {1}, Version : {2}", this.name, this.Id, this.version);
					Log.Detailed.LogCritical(ex, Environment.NewLine + "Failed Installing component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
					this.installStatus = InstallStatus.InstallationFail;
				}

				return this.installStatus;
			}

			/// <summary>
			/// Checks through the package manager whether this package is installed.
			/// </summary>
			/// <param name="beforeInstall">True if the check is done before installing.</param>
			/// <returns>True if the package is installed.</returns>
			public bool CheckIsPackageInstalled(bool beforeInstall)
            {
				// Starts as false, so a failed package-manager query, a null check result or any
				// status not handled below all mean not installed.
				var bIsPackageInstalled = false;

				// The version checker is asked only after the installed-package list has been
				// written for this profile, or was already cached for it.
				if(GetInstalledPackages() == 0)
				{
					// Checks by component id and version against the version description file,
					// without writing check information to the registry.
					var result = this.versionChecker.CheckIfComponentInstalled(this.componentXml.General.ID, this.componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, AddCheckInfoToRegistry: false);

					if (result != null)
					{
						if (result.CompInstallStatus == ComponentInstalledStatus.Installed || result.CompInstallStatus == ComponentInstalledStatus.AlreadyInstalled)
						{
							bIsPackageInstalled = true;
						}
						else if (result.CompInstallStatus == ComponentInstalledStatus.InvalidInfo)
                        {
							Log.Detailed.LogInformation("User specified invalid version check info for component '{0}', Id: {1}, Version : {2}, ProductID: {3} Version: {4}", this.name, this.Id, this.version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version);
							
							// InvalidInfo leaves the answer open. Before install it counts as not
							// installed, so the install is attempted; after a non-silent install
							// it counts as installed, so a package-manager run that returned 0 is
							// accepted.
							if (beforeInstall)
                            {
								bIsPackageInstalled = false;
							}
							else
                            {
								bIsPackageInstalled = true;
                            }
						}
						else
						{
							bIsPackageInstalled = false;
						}
					}
				}
				else
                {
					// A failure to talk to the package manager is reported as not installed rather
					// than as an error.
					Log.Detailed.LogWarning("\t Failed to check is package installed from the Package Manager for component '{0}', Id: {1}, Version : {2}", this.name, this.Id, this.version);
					bIsPackageInstalled = false;//failed to communciate with package mgr
				}

				return bIsPackageInstalled;
			}

			/// <summary>
			/// Determines the installed version of this package and stores it as the installed version.
			/// </summary>
			public void GetInstalledVersionForAdditionalPackage()
			{
				// Builds a package-type ComponentInfo that carries both the component id and
				// version and the install-check package id and version, with the raw, unlocalized
				// General name and description.
				IComponentInfo compInfo = new ComponentInfo(this.componentXml.General.ID, this.componentXml.General.Version, this.componentXml.Package_InstallCheck.PackageID, this.componentXml.Package_InstallCheck.Version, null, this.componentXml.General.Name, this.componentXml.General.Description, DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker.ComponentType.Package);
				var result = this.versionChecker.CheckIfComponentInstalled(compInfo);

				// A null result leaves installedVersion unchanged; a result with no install data
				// or no product version sets it to empty.
				if (result != null)
				{
					this.installedVersion = result.GetCompInstallData != null && result.GetCompInstallData.CompInstalledProductVersion != null ? result.GetCompInstallData.CompInstalledProductVersion.ToString() : string.Empty;
				}
			}

			/// <summary>
			/// Uninstall the component.
			/// </summary>
			/// <returns>Component Installation Status</returns>
			public InstallStatus Uninstall()
			{
					string packageVersion = string.Empty;
					// A null result is reported as an uninstall failure.
					var result = this.versionChecker.CheckIfComponentInstalled(this.componentXml.General.ID, this.componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, AddCheckInfoToRegistry: false);

					if (result == null)
					{
						this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
						Log.Detailed.LogInformation(Environment.NewLine + "Failed to uninstall the component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version);
						return InstallStatus.UninstallationFail;
					}

					// Already uninstalled counts as success, so a repeated uninstall returns
					// without contacting the package manager.
					if (result.CompInstallStatus == ComponentInstalledStatus.AlreadyUninstalled)
					{
						this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "The component is already uninstalled :  '{0}', Id: {1}, Version : {2} ***.", this.name, this.Id, this.version);
						Log.Detailed.LogInformation(Environment.NewLine + "The component is already uninstalled :  '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version);
						return InstallStatus.UninstallationSuccess;
					}

					if (result.CompInstallStatus == ComponentInstalledStatus.OperationPending)
					{
						this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to determine the uninstall status of the component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
						Log.Detailed.LogInformation(Environment.NewLine + "Failed to determine the uninstall status of the component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version);
						return InstallStatus.UninstallationSuccess;
					}


					if (result.CompInstallStatus == ComponentInstalledStatus.Installed ||
						result.CompInstallStatus == ComponentInstalledStatus.AlreadyInstalled)
					{
						packageVersion = result.GetCompInstallData.CompInstalledProductVersion.ToString().Trim();
					}
					else
					{
						packageVersion = this.componentXml.Package_InstallCheck.Version.ToString();
					}

					// Only these three statuses lead to a package-manager command; any other
					// status falls through to the success at the end of the method.
					if (result.CompInstallStatus == ComponentInstalledStatus.Installed ||
						result.CompInstallStatus == ComponentInstalledStatus.AlreadyInstalled ||
						result.CompInstallStatus == ComponentInstalledStatus.InvalidInfo)
					{
						// Check for showing warring related to currently running app instance.
						Utility.ShowMsgIfInstanceIsRunning(string.Format(Resource.App_Running_Msg, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName)), ref isUserAbortedCurrentInstallation);
						if (isUserAbortedCurrentInstallation)
						{
							Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
							this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ", this.name, this.Id, this.version);
							return InstallStatus.UninstallationFail;
						}

						Utility.ShowMsgIfPackageMgrInstanceRunning(Resource.PackageManager_Running_Msg, ref isUserAbortedCurrentInstallation, false);
						if (isUserAbortedCurrentInstallation)
						{
							Log.Detailed.LogCriticalWithoutException(Environment.NewLine + "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
							this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "User aborted the current installation. Failed Installing component '{0}', Id: {1}, Version : {2} ", this.name, this.Id, this.version);
							return InstallStatus.UninstallationFail;
						}

						// The silent flag is always true for uninstall; a NONSILENT switch in the
						// arguments is not read here.
						Boolean isSilentInstallationRequired = true;
						// Without install arguments there is no profile, so the uninstall fails
						// before contacting the package manager.
						if (!String.IsNullOrEmpty(ComponentXml.Package_Install.Arguments))
						{
							var argParser = new CommandLineParser(ComponentXml.Package_Install.Arguments);
							if (!String.IsNullOrEmpty(Profile))
							{
								int returnvalue = PushCommandToSilentPackageManager(string.Format(CultureInfo.CurrentUICulture, "{0} {1} {2} {3} {4} ",UninstallPackageCommand, quote + Profile + quote, isSilentInstallationRequired, quote + componentXml.Package_InstallCheck.PackageID.Trim() + quote, quote + packageVersion.Trim() + quote ), Profile);

								if (returnvalue == 0)
								{
									this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", this.name, this.Id, this.version);
									Log.Detailed.LogInformation(Environment.NewLine + "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version);
									return InstallStatus.UninstallationSuccess;
								}
								else
								{
									this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
									Log.Detailed.LogInformation(Environment.NewLine + "Failed to uninstall the component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version);
									return InstallStatus.UninstallationFail;
								}
							}
							else
							{
								this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
								Log.Detailed.LogInformation(Environment.NewLine + "Failed to uninstall the component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version);
								return InstallStatus.UninstallationFail;
							}
						}
						else
						{
							this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Failed to uninstall the component '{0}', Id: {1}, Version : {2} ***", this.name, this.Id, this.version);
							Log.Detailed.LogInformation(Environment.NewLine + "Failed to uninstall the component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version);
							return InstallStatus.UninstallationFail;
						}
					}

					// Reached for any status not handled above, which is reported as a successful
					// uninstall.
					this.StatusMessage = string.Format(CultureInfo.CurrentUICulture, "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2} ***.", this.name, this.Id, this.version);
					Log.Detailed.LogInformation(Environment.NewLine + "Succesfully Uninstalled component '{0}', Id: {1}, Version : {2}." + Environment.NewLine, this.name, this.Id, this.version);
					return InstallStatus.UninstallationSuccess;

			}

			/// <summary>
			/// Rollback the component.
			/// </summary>
			/// <returns>Component Installation Status</returns>
			public InstallStatus Rollback()
			{
				// Nothing is undone; rollback always reports success.
				return InstallStatus.RollbackSuccess;
			}

			/// <summary>
			/// Repair the component.
			/// </summary>
			/// <returns>Component Installation Status</returns>
			public InstallStatus Repair()
			{
				// Returns Uninstall's result unchanged, so callers of Repair receive uninstall
				// statuses.
				return this.Uninstall();
			}

			/// <summary>
			/// method to retrieve the installed packages from package mgr and store in InstalledPackages.xml
			/// returns: 0- Success, -1 - Failure!
			/// </summary>
			/// <returns>0 on success, -1 on failure.</returns>
			private int GetInstalledPackages()
			{
				int returnValue = -1;
				Log.Detailed.LogInformation("Get Installed Codesys Packages..");
				// Getting the path also creates its folder when it is missing.
				var xmlFileName = GetXMLFilePath();
				Log.Detailed.LogInformation("XMLFilePath : {0}", xmlFileName);
				// An empty profile is rejected only when install arguments exist; without
				// arguments Profile is null and the query is still sent, with an empty quoted
				// profile.
				if (!String.IsNullOrEmpty(ComponentXml.Package_Install.Arguments))
				{
					var argParser = new CommandLineParser(ComponentXml.Package_Install.Arguments);
					if (String.IsNullOrEmpty(Profile))
					{
						Log.Detailed.LogInformation("\t Error in the Required argument \" Profile \" entry in package description xml");
						return -1;
					}
				}

				// While the file still holds a profile's list, later checks for any component in
				// that profile skip the package manager and reuse the existing file.
				if (!lstProfilesInstalledPackagesLoaded.Contains(Profile))
				{
					// Cache miss: the package manager rewrites the shared file for this profile.
					Log.Detailed.LogInformation("Get Installed Codesys Packages for profile {0}", Profile);

					// For example, with profile Default the text is installedpackages "Default"
					// "folder\InstalledPackages.xml".
					returnValue = PushCommandToSilentPackageManager(string.Format(CultureInfo.CurrentUICulture, "{0} {1} {2}", GetInstalledPackagesCommand, quote + Profile + quote, quote + xmlFileName + quote), Profile);
					if (returnValue == 0)
					{
						// Clearing before adding keeps at most one profile in the list, which
						// matches the single shared file: after profile B is loaded, a later check
						// for profile A queries again and overwrites the file.
						lstProfilesInstalledPackagesLoaded.Clear();
						lstProfilesInstalledPackagesLoaded.Add(Profile);
					}
					else
					{
						// After a failure no profile counts as loaded, so the next check queries
						// again.
						lstProfilesInstalledPackagesLoaded.Clear();
					}
				}
				else
				{
					// Cache hit: the file already holds this profile's list, so success is
					// reported without contacting the package manager.
					returnValue = 0;
				}
				
				Log.Detailed.LogInformation("Get Installed Codesys Packages Completed");

				return returnValue;
			}

			/// <summary>
			/// Writes any profile's installed packages to the shared file on request. It clears the
			/// cache first, so the next instance check queries the package manager again even for
			/// the same profile, and it allows the fallback that starts a new package manager when
			/// no running instance is found. Returns 0 on success, -1 on failure and -2 when an
			/// exception is caught here.
			/// </summary>
			public static int GetInstalledCodesysPackagesForProfile(string profileName)
			{
				int returnValue = -1;
			 	try
				{
					
					Log.Detailed.LogInformation("Getting installed CODESYS packages for profile {0}", profileName);
					var xmlFileName = GetXMLFilePath();
					// The list is still null if no document has been constructed yet, because only
					// the constructor creates it.
					if (lstProfilesInstalledPackagesLoaded != null)
					{
						lstProfilesInstalledPackagesLoaded.Clear();
					}

					returnValue = PushCommandToSilentPackageManager(string.Format(CultureInfo.CurrentUICulture, "{0} {1} {2}", GetInstalledPackagesCommand, quote + profileName + quote, quote + xmlFileName + quote), profileName, true);
					Log.Detailed.LogInformation("Get installed CODESYS packages for profile: {0}, returned  code {1}", profileName, returnValue);
				}
				catch (Exception exp)
				{
					returnValue = -2;
					Log.Detailed.LogInformation("Exception in either getting the codesys installed packages or or updating  the installed packages to xml. {0}", exp.Message);
				}
				
				return returnValue;
			}

			/// <summary>
			/// logic to get the folder path and the file name used to store installed packages
			/// </summary>
			/// <returns>Full path of the installed packages file.</returns>
			public static string GetXMLFilePath()
			{
				// The folder is common application data plus the configured installer folder,
				// passed through GetFilePathWithMajorVersion; creating it when missing means even
				// a call that only needs the path changes the disk.
				string folderPath = Utility.GetFilePathWithMajorVersion(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Utility.GetValueFromAppSettings(Constants.ConfigKey_InstallerFolder)));
				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}

				return Path.Combine(folderPath, XMLFileName);
			}

			/// <summary>
			/// Utility method to push the command to silent package manager.
			/// prerequisite is an instance of package mgr should be running in server mode!! else it wont work!!
			/// </summary>
			/// <param name="command"> space delimited command with all args except profile name</param>
			/// <param name="profile"> profile name</param>
			/// <returns> 0- Success, -1 - Failure!</returns>
			private static int PushCommandToSilentPackageManager(string command, string profile)
			{
				// Uses no fallback: when no package manager instance exists for the profile, the
				// result is -1.
				return PushCommandToSilentPackageManager(command, profile, false);
			}

			private static int PushCommandToSilentPackageManager(string command, string profile, bool retryOldBehavior)
			{
				int returnvalue = -1;
				try
				{
					// Looks up the package manager instance kept for this profile; null means
					// there is none to send to.
					var instance = SilentPackageManagerInstanceManager.GetInstance(profile);
					if (instance != null)
					{
						instance.AddCommand(command);
				// Waits for the instance to report the command's outcome; any status other than
				// Success leaves the result at -1.
				if (instance.WaitForCommandExecution() == SilentPackageManagerCommandExecutionStatus.Success)
                               {
                                  returnvalue = 0;
                               }
					}
					else if (retryOldBehavior)
					{
						// Fallback used only by the direct profile query: it starts a new package
						// manager with the command and reports 0 without checking the outcome.
						var spm = new SilentPackageManager(null);
						spm.Start(false, true, command);
						returnvalue = 0;
					}
				}
				catch (Exception exp)
				{
					// Exceptions are logged and turned into -1, so callers see only return codes.
					Log.Detailed.HandleException(exp, true);
					returnvalue = -1;
				}

				return returnvalue;
			}

			#endregion

			#region Private Methods

			/// <summary>
			/// When the element has its own Download section, that section is used; otherwise the
			/// first matching entry in the version description file is read, and if that lookup
			/// returns nothing the properties keep their defaults, null strings and zero sizes.
			/// </summary>
			private void GetComponentDownloadInstallData()
			{
				CodesysPackageComponent compXml = null;
				if (componentXml.Download == null)
				{
					var xmlObj = this.versionChecker.GetComponentXmlObject(this.componentXml.General.ID, this.componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath);

					if (xmlObj != null && xmlObj.Count > 0)
					{
						// Only the first entry is used; if it is not a CodesysPackageComponent,
						// every value falls back to empty or zero.
						compXml = xmlObj[0].CompXmlObject as CodesysPackageComponent;

						DownloadComponentLink = compXml != null && compXml.Download != null ? compXml.Download.FileURL : string.Empty;
						DownloadComponentName = compXml != null && compXml.Download != null ? compXml.Download.FileName : string.Empty;
						DownloadComponentHashKey = compXml != null && compXml.Download != null ? compXml.Download.FileHash : string.Empty;
						DownloadComponentSize = compXml != null && compXml.Download != null ? compXml.Download.FileSize : 0;
						InstallationSize = compXml != null && compXml.Package_Install != null ? compXml.Package_Install.FileSize : 0;
					}
				}
				else
				{
					// Null values are turned into empty strings, so these properties are never
					// null on this branch.
					DownloadComponentLink = string.IsNullOrEmpty(componentXml.Download.FileURL) ? string.Empty : componentXml.Download.FileURL;
					DownloadComponentName = string.IsNullOrEmpty(componentXml.Download.FileName) ? string.Empty : componentXml.Download.FileName;
					DownloadComponentHashKey = string.IsNullOrEmpty(componentXml.Download.FileHash) ? string.Empty : componentXml.Download.FileHash;
					DownloadComponentSize = componentXml.Download.FileSize != 0 ? componentXml.Download.FileSize : 0;
					InstallationSize = componentXml.Package_Install != null ? componentXml.Package_Install.FileSize : 0;
				}
			}

			/// <summary>
			/// Maps the checker result to two values only: AlreadyInstalled for Installed or
			/// AlreadyInstalled, and None for everything else, including a null result. The
			/// installed-package file is not refreshed first.
			/// </summary>
			private void GetComponentInstallStatus()
			{
				var result = this.versionChecker.CheckIfComponentInstalled(this.componentXml.General.ID, this.componentXml.General.Version, InstallerDataMgr.Instance.DABVersionDescriptionFilePath, AddCheckInfoToRegistry: false);

				this.installStatus = result != null && (result.CompInstallStatus == ComponentInstalledStatus.Installed || result.CompInstallStatus == ComponentInstalledStatus.AlreadyInstalled) ? InstallStatus.AlreadyInstalled : InstallStatus.None;
			}
			#endregion
			// end Private Methods

		}
	}
