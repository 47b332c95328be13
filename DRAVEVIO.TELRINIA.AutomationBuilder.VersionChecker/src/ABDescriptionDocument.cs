/*
 * Loads a product description XML into a Product object and derives from it a flat list of
 * component records and a per-suite-version mapping of installer entries to those records. Other
 * methods query these structures. The constructor runs a fixed sequence. It deserializes the file,
 * then builds records from the package, setup and file-list sections. Next it maps each suite
 * version's installer data to matching records and appends components from a software update XML
 * if one is found. Last, it fills empty option names from records that share an id. Records are
 * matched by the Guid of the component id plus a version range or equal-version check through
 * VersionComparer. Key files of setup and file-list components become a hash-key-to-path map, with
 * environment variables and tool install folders resolved on the current machine.
 */
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
		/// <summary>
		/// Holds the deserialized description and the lists derived from it. The setters are
		/// private and only the constructor's loading steps assign them, so a changed description
		/// file needs a new instance.
		/// </summary>
		public class ABDescriptionDocument
		{
				/// <summary>
				/// Kept because GetProductDescription resolves file-type descriptions relative to
				/// this file's folder; the constructor therefore assigns it before any loading step
				/// runs.
				/// </summary>
				private string abDescXml = string.Empty;

				/// <summary>
				/// Every query and loading step reads this, so it must be non-null before any of
				/// them is used.
				/// </summary>
				public Product ProductXmlObj { get; private set; }
				/// <summary>
				/// Ordered package, setup, file-list records from the description, followed by any
				/// from the software update file; the FirstOrDefault lookups in this class pick the
				/// earliest match in this order.
				/// </summary>
				public IList<IComponentInfo> LstDistributedComponent { get; private set; }
				/// <summary>
				/// One entry per suite version, built before the software update records are
				/// appended, so those records never appear in these lists.
				/// </summary>
				public IList<AutomationBuilderProduct> LstABVersionCompInfo { get; private set; }

				/// <summary>
				/// Runs the loading steps in the only order that works. Matching needs the
				/// component list, and software update records must exist before the option-name
				/// pass so they can inherit names. Exceptions from the description's own components
				/// propagate out of the constructor; those from the software update step are only
				/// logged.
				/// </summary>
				public ABDescriptionDocument(string abDescXmlFile)
				{
						abDescXml = abDescXmlFile;
						LoadABDescriptionDocument(abDescXml);
						LoadDistributedComponents();
						// Must follow LoadDistributedComponents, because it matches installer
						// entries against LstDistributedComponent and assigns the option names
						// that the last step copies.
						LoadRenviLiaData();
						LoadSoftwareUpdateData();
						// Runs last so that records added by LoadSoftwareUpdateData, which get no
						// option name from installer data, can take one from a record with the
						// same id.
						GetDistributedCompOptionName();
				}

				/// <summary>
				/// Rebuilds the version-to-component mapping on each call. Unlike
				/// LoadRenviLiaData, it keeps only the first distributed component that matches
				/// each installer entry and assigns no option names.
				/// </summary>
				public IList<AutomationBuilderProduct> GetInstallerDataMatchedInDistComp()
				{
						IList<AutomationBuilderProduct> lstABProducts = new List<AutomationBuilderProduct>();
						IList<IComponentInfo> listOfCompInfo = null;
						foreach (AutomationBuilderVersion abVersionObj in ProductXmlObj.AutomationBuilderVersions)
						{
								// A fresh list per version, so the returned products do not share
								// component lists.
								listOfCompInfo = new List<IComponentInfo>();
								foreach (Component installerCompObj in abVersionObj.InstallerData)
								{
										// Only the first record in list order that has the same
										// Guid and a version in range of, or equal to, the
										// installer entry is kept, even when several match. new
										// Guid throws FormatException on a malformed id, which
										// ends the whole call.
										var resultantCompInfoObj = LstDistributedComponent.ToList().FirstOrDefault(distCompObj =>
												(new Guid(distCompObj.CompDescId) == new Guid(installerCompObj.ID) && VersionComparer.IsComponentVersionRangeMatched(installerCompObj.Version, distCompObj.CompVersion)) ||
												(new Guid(distCompObj.CompDescId) == new Guid(installerCompObj.ID) && VersionComparer.CheckIfVersionStringsEqual(distCompObj.CompVersion, installerCompObj.Version)));
										if (resultantCompInfoObj != null)
												listOfCompInfo.Add(resultantCompInfoObj);
								}
								// A version whose installer entries match nothing still yields a
								// product, with an empty list.
								lstABProducts.Add(new AutomationBuilderProduct(abVersionObj.ProductName, abVersionObj.Version, abVersionObj.Description, listOfCompInfo));
						}
						return lstABProducts;
				}

				/// <summary>
				/// Collects the distributed components listed as compatible with the suite versions
				/// whose Version equals the given one. Returns an empty list when none match or when a
				/// matching version has no compatible list.
				/// </summary>
				public IList<IComponentInfo> GetCompatibleCompOfAutomationBuilder(string version)
				{
						IList<IComponentInfo> listCompInfo = new List<IComponentInfo>();
						foreach (AutomationBuilderVersion abProductObj in ProductXmlObj.AutomationBuilderVersions)
						{
								// Equals(object, object) here is plain string equality, so "1.0"
								// and "1.0.0" are different versions. If several suite entries
								// share the version string, their compatible components are all
								// appended and duplicates are possible.
								if (Equals(abProductObj.Version, version) && abProductObj.CompatibleComponentVersions != null)
								{
										foreach (Component compatObj in abProductObj.CompatibleComponentVersions)
										{
												// Same matching rule as
												// GetInstallerDataMatchedInDistComp; a compatible
												// entry with no matching record is dropped without
												// notice.
												var resultantCompInfoObj = LstDistributedComponent.ToList().FirstOrDefault(distCompObj =>
													(new Guid(distCompObj.CompDescId) == new Guid(compatObj.ID) && VersionComparer.IsComponentVersionRangeMatched(compatObj.Version, distCompObj.CompVersion)) ||
													(new Guid(distCompObj.CompDescId) == new Guid(compatObj.ID) && VersionComparer.CheckIfVersionStringsEqual(distCompObj.CompVersion, compatObj.Version)));
												if (resultantCompInfoObj != null)
														listCompInfo.Add(resultantCompInfoObj);
										}
								}
						}
						return listCompInfo;
				}

				/// <summary>
				/// In case of multiple entries of same component ID and VERSION in distributed components, this method will return multiple distributed components
				/// </summary>
				/// <param name="id">Guid</param>
				/// <param name="version">string</param>
				/// <returns>IList of IComponentXmlObject</returns>
				internal IList<IComponentXmlObject> GetComponentXmlObject(string id, string version)
				{
						Log.Detailed.Require(!string.IsNullOrEmpty(id));
						Log.Detailed.Require(!string.IsNullOrEmpty(version));
						IList<IComponentXmlObject> lstDistributedCompXmlObject = new List<IComponentXmlObject>();

						// Keeps every record with this id whose version is in range of, or equal
						// to, the given one; && binds tighter than ||, so each side of the OR
						// carries its own id test. The same id and version loaded from both the
						// description and the software update file yields two entries.
						foreach (var disCompInfo in LstDistributedComponent.ToList().FindAll(compInfoObj => new Guid(compInfoObj.CompDescId) == new Guid(id) && VersionComparer.IsComponentVersionRangeMatched(version, compInfoObj.CompVersion) ||
																								   new Guid(compInfoObj.CompDescId) == new Guid(id) && VersionComparer.CheckIfVersionStringsEqual(compInfoObj.CompVersion, version)).ToList())
						{
								// CompType is always copied from the record, but the XML object is
								// looked up only in the description's Components arrays, by Guid
								// and exact version string. If nothing is found there,
								// CompXmlObject stays unset.
								IComponentXmlObject compXmlObj = new ComponentXmlObject();
								compXmlObj.CompType = disCompInfo.CompType;

								if (disCompInfo.CompType.Equals(ComponentType.CodesysPackageComponent))
								{
										var codeSysComp = ProductXmlObj.Components.CodesysPackageComponent.FirstOrDefault(codesysObj => new Guid(codesysObj.General.ID) == new Guid(disCompInfo.CompDescId) && codesysObj.General.Version.Equals(disCompInfo.CompVersion));
										if (codeSysComp != null)
												compXmlObj.CompXmlObject = codeSysComp;
								}
								else if (disCompInfo.CompType.Equals(ComponentType.SetUpComponent))
								{
										var setupComp = ProductXmlObj.Components.SetupComponent.FirstOrDefault(setUpObj => new Guid(setUpObj.General.ID) == new Guid(disCompInfo.CompDescId) && setUpObj.General.Version.Equals(disCompInfo.CompVersion));
										if (setupComp != null)
												compXmlObj.CompXmlObject = setupComp;
								}
								else if (disCompInfo.CompType.Equals(ComponentType.FileListComponent))
								{
										// Like the other two branches, this looks up by the
										// matched entry's id and version.
										var fileListComp = ProductXmlObj.Components.FileListComponent.FirstOrDefault(fileListObj => new Guid(fileListObj.General.ID) == new Guid(disCompInfo.CompDescId) && fileListObj.General.Version.Equals(disCompInfo.CompVersion));
										// For key-file folders that contained '%', the returned
										// object already holds the expanded folder, because
										// ProcessFileListComponent writes the resolved value back
										// into these same key files.
										if (fileListComp != null)
												compXmlObj.CompXmlObject = fileListComp;
								}
								// Added even when no XML object was found, so the result has one
								// entry per matched record.
								lstDistributedCompXmlObject.Add(compXmlObj);
						}
						return lstDistributedCompXmlObject;
				}

				#region  private methods

				private void LoadABDescriptionDocument(string ABDescXml)
				{
						// Deserializes the file at the given path into ProductXmlObj, which every
						// later loading step reads.
						ProductXmlObj = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.XmlSerialzeHelper.DeserializeFromXml<Product>(ABDescXml, null, null);
						Log.Detailed.Require(ProductXmlObj != null, "Error in Deserializing AB Version Check document.");
				}

				private IList<IComponentInfo> LoadDistributedComponents()
				{
						// A new list on each call, so earlier records are discarded. The sections
						// are processed in package, setup, file-list order, which fixes the order
						// later lookups see.
						LstDistributedComponent = new List<IComponentInfo>();
						Log.Detailed.Require(ProductXmlObj != null, "Error in deserializing ABDesc xml");

						// Each section is optional; a null array is skipped.
						if (ProductXmlObj.Components.CodesysPackageComponent != null)
								ProcessCodesysPackageComponent(ProductXmlObj.Components.CodesysPackageComponent);

						if (ProductXmlObj.Components.SetupComponent != null)
								ProcessSetupComponent(ProductXmlObj.Components.SetupComponent);

						if (ProductXmlObj.Components.FileListComponent != null)
								ProcessFileListComponent(ProductXmlObj.Components.FileListComponent);

						// The constructor ignores this return value and reads the property
						// instead.
						return LstDistributedComponent;
				}

				private void ProcessCodesysPackageComponent(CodesysPackageComponent[] codesysPackageComponents)
				{
						var compName = string.Empty;
						var compDescription = string.Empty;

						foreach (var codesysPackageComp in codesysPackageComponents)
						{
								compName = GetProductName(codesysPackageComp);
								compDescription = GetProductDescription(codesysPackageComp);

								// Package records take the package id and package version from
								// Package_InstallCheck and get no key-file map (null), unlike
								// setup and file-list records.
								IComponentInfo componentInfoObj = new ComponentInfo(codesysPackageComp.General.ID, codesysPackageComp.General.Version,
										codesysPackageComp.Package_InstallCheck.PackageID, codesysPackageComp.Package_InstallCheck.Version, null, compName, compDescription, ComponentType.CodesysPackageComponent);
								LstDistributedComponent.Add(componentInfoObj);
						}
				}

				/// <summary>
				/// Appends one setup record per component, built from its key files, registry
				/// entries and optional tool. Any exception, such as a repeated HashKey or registry
				/// Key, is logged and rethrown, which stops the remaining components. Records
				/// already appended stay in the list.
				/// </summary>
				private void ProcessSetupComponent(SetupComponent[] setupComponents)
				{
						Dictionary<string, string> collFileHashIdPath;
						var compName = string.Empty;
						var compDescription = string.Empty;

						setupComponents.ToList().ForEach(setupComp =>
						{
								// Reset per component but overwritten by each key file that names
								// a product key. The record therefore receives the last resolved
								// key, or empty when no key file names one.
								var productKey = string.Empty;
								try
								{
										// The map variable is shared by the lambda, so it is
										// reassigned for each component before use.
										collFileHashIdPath = new Dictionary<string, string>();
										compName = GetProductName(setupComp);
										compDescription = GetProductDescription(setupComp);

										int indexOfLastPercent = 0;
					var filePath = string.Empty;
					Dictionary<string, Tuple<string, string>> registryEntry;
					if (setupComp.Setup_InstallCheck.KeyFiles != null)
					{
						foreach (var keyFile in setupComp.Setup_InstallCheck.KeyFiles)
						{
							// Check key file condition 
							if (string.IsNullOrEmpty(keyFile.DestinationInstallerProductKey))
							{
								// Without a product key, the path is the destination folder, with
								// variables expanded when it contains '%', joined with the file
								// name.
								filePath = keyFile.DestinationFolder;
								if (filePath.Contains("%"))
								{
									// On a 32-bit OS variables expand as written; Trim removes
									// invalid path characters only at the start and end.
									if (!Environment.Is64BitOperatingSystem)
									{
										filePath = Environment.ExpandEnvironmentVariables(filePath);
										//Trim invalid path chars in filepath
										filePath = filePath.Trim(Path.GetInvalidPathChars());
									}
									else
									{
										var tempPath = string.Empty;
										// On a 64-bit OS, the text up to and including the last
										// '%' is compared, case-insensitively, with three folder
										// variables. For example, "%ProgramFiles%\Vendor\Tool" has
										// its last '%' at index 13 and subpath "%ProgramFiles%",
										// so it becomes "%ProgramFiles(x86)%\Vendor\Tool" before
										// expansion. A folder with a second variable fails the
										// test because the subpath then spans both.
										indexOfLastPercent = keyFile.DestinationFolder.LastIndexOf("%");
										string subpath = keyFile.DestinationFolder.Substring(0, indexOfLastPercent + 1);
										if ((string.Equals(subpath.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase))
											|| (string.Equals(subpath.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase))
											|| (string.Equals(subpath.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase)))
										{
											tempPath = keyFile.DestinationFolder.Substring(0, indexOfLastPercent) + "(x86)%" + keyFile.DestinationFolder.Substring(indexOfLastPercent + 1, keyFile.DestinationFolder.Length - indexOfLastPercent - 1);
										}
										else
										{
											tempPath = keyFile.DestinationFolder;
										}

										filePath = Environment.ExpandEnvironmentVariables(tempPath);
										//Trim invalid path chars in filepath
										filePath = filePath.Trim(Path.GetInvalidPathChars());
									}
								}
								// Also reached for a folder without '%', which is then used
								// exactly as written.
								filePath = Path.Combine(filePath, keyFile.Name);
							}
							else
							{
								// With a product key, the folder is taken relative to the tool's
								// install folder. TrimStart removes any leading run of '.' and '\'
								// (".\bin" becomes "bin"), since a leading '\' would make
								// Path.Combine drop the install folder.
								char[] charsToTrim = { '.', '\\' };
								productKey = InstallerUtilities.GetResolvedProductKey(keyFile.DestinationInstallerProductKey);
								var instDirOfTool = InstallerUtilities.GetInstallationFolderPath(productKey);
								// If the install folder is empty or does not exist, the
								// destination folder and name are combined as written, without any
								// resolving.
								filePath = Directory.Exists(instDirOfTool) && !string.IsNullOrEmpty(instDirOfTool) ? Path.Combine(instDirOfTool,
									keyFile.DestinationFolder.TrimStart(charsToTrim), keyFile.Name) : Path.Combine(keyFile.DestinationFolder, keyFile.Name);
							}

							// Dictionary.Add throws on a repeated HashKey; the outer catch logs
							// and rethrows it.
							collFileHashIdPath.Add(keyFile.HashKey, filePath);
						}
					}

					// Get all Registry Entry infofrom the given setup component
					registryEntry = new Dictionary<string, Tuple<string, string>>();
					// Each registry Key maps to its Value and Type; a repeated Key throws, is
					// logged and rethrown here and logged again by the outer catch.
					if (setupComp.Setup_InstallCheck.RegistryEntry != null
										&& setupComp.Setup_InstallCheck.RegistryEntry.Count() > 0)
					{
						foreach (var regEntry in setupComp.Setup_InstallCheck.RegistryEntry)
						{
							try
							{
								registryEntry.Add(regEntry.Key, Tuple.Create(regEntry.Value, regEntry.Type));
							}
							catch (Exception e)
							{
								Log.Detailed.LogError(e);
								throw e;
							}

						}
					}

					// if tool is present add it else just creat component object without tool info.
					IComponentInfo componentInfoObj;
					// Without a Tool element the tool key and tool version are empty strings; the
					// product key resolved from the key files is passed either way.
					if (setupComp.Setup_InstallCheck.Tool != null)
					{
						componentInfoObj = new ComponentInfo(setupComp.General.ID, setupComp.General.Version, setupComp.Setup_InstallCheck.Tool.ProductKey,
																setupComp.Setup_InstallCheck.Tool.Version, collFileHashIdPath, compName, compDescription, ComponentType.SetUpComponent, registryEntry, productKey);
					}
					else
					{
						componentInfoObj = new ComponentInfo(setupComp.General.ID, setupComp.General.Version, string.Empty, string.Empty, collFileHashIdPath, compName, compDescription, ComponentType.SetUpComponent, registryEntry, productKey);
					}

					// Appended only after the whole component succeeded, so a failing component
					// adds no partial record.
					LstDistributedComponent.Add(componentInfoObj);
				}
				catch (Exception e)
				{
					Log.Detailed.LogError(e);
					throw e;
				}
			});
		}

				/// <summary>
				/// Like the setup case, except that file lists have no registry checks and no
				/// 64-bit (x86) redirection. Variables are resolved through
				/// Utility.ResolveEnvironmentVariablesInString.
				/// </summary>
				private void ProcessFileListComponent(FileListComponent[] fileListComponents)
				{
						Dictionary<string, string> collFileHashIdPath;
						string compName = string.Empty, compDescription = string.Empty;

						foreach (var fileListComp in fileListComponents)
						{
								try
								{
										collFileHashIdPath = new Dictionary<string, string>();
										compName = GetProductName(fileListComp);
										compDescription = GetProductDescription(fileListComp);

										string destinationKey = string.Empty;
										// Every file list component must carry KeyFiles, since,
										// unlike the setup case, there is no null check before
										// iterating.
										foreach (var keyFile in fileListComp.File_InstallCheck.KeyFiles)
										{
												//Check if Path for distributed component contains ENV variable like %ProgramFiles% if yes then first resolve it,
												//if not then proceed normally
												if (keyFile.DestinationFolder.Contains("%"))
												{
														// The resolved folder is written back into the key
														// file, changing the deserialized object that
														// GetComponentXmlObject later returns.
														keyFile.DestinationFolder = Utility.ResolveEnvironmentVariablesInString(keyFile.DestinationFolder);
												}

												if (string.IsNullOrEmpty(keyFile.DestinationInstallerProductKey))
												{
														destinationKey = Path.Combine(keyFile.DestinationFolder, keyFile.Name);
												}
												else
												{
														char[] charsToTrim = { '.', '\\' };
														var productKey = InstallerUtilities.GetResolvedProductKey(keyFile.DestinationInstallerProductKey);
														string instDirOfTool = InstallerUtilities.GetInstallationFolderPath(productKey);
														destinationKey = Directory.Exists(instDirOfTool) && !string.IsNullOrEmpty(instDirOfTool) ? Path.Combine(instDirOfTool, keyFile.DestinationFolder.TrimStart(charsToTrim), keyFile.Name) : Path.Combine(keyFile.DestinationFolder, keyFile.Name);
												}

												try
												{
														// A repeated HashKey is logged here and again by the
														// outer catch before being rethrown.
														collFileHashIdPath.Add(keyFile.HashKey, destinationKey);
												}
												catch (Exception e)
												{
														Log.Detailed.LogError(e);
														throw e;
												}

										}
										// File-list records use the shorter ComponentInfo
										// constructor, with no tool key, tool version, registry
										// entries or product key.
										IComponentInfo fileListComponent = new ComponentInfo(fileListComp.General.ID, fileListComp.General.Version, collFileHashIdPath, compName, compDescription, ComponentType.FileListComponent);
										LstDistributedComponent.Add(fileListComponent);

								}
								catch (Exception e)
								{
										Log.Detailed.LogError(e);
										throw e;
								}

						}
				}

				private IList<AutomationBuilderProduct> LoadRenviLiaData()
				{
						IList<AutomationBuilderProduct> listABProducts = new List<AutomationBuilderProduct>();
						List<IComponentInfo> listOfCompInfo = null;

						// One product per suite version in document order; unlike
						// GetInstallerDataMatchedInDistComp, every matching record is included and
						// option names are assigned.
						foreach (AutomationBuilderVersion abVersionObj in ProductXmlObj.AutomationBuilderVersions)
						{
								listOfCompInfo = ProcessComponents(abVersionObj.InstallerData);
								listABProducts.Add(new AutomationBuilderProduct(abVersionObj.ProductName, abVersionObj.Version, abVersionObj.Description, listOfCompInfo));
						}
						// Stored in the property as well as returned; the constructor uses only
						// the property.
						LstABVersionCompInfo = listABProducts;
						return LstABVersionCompInfo;
				}

				private List<IComponentInfo> ProcessComponents(Component[] components)
				{
						List<IComponentInfo> listOfCompInfo = new List<IComponentInfo>();

						foreach (var installerDataComp in components)
						{
								{
										Guid compGuid = new Guid(installerDataComp.ID);
										// Keeps all records with the same Guid whose version is in
										// range of, or equal to, the installer entry's version;
										// the entry's Guid is parsed once rather than per record.
										IList<IComponentInfo> resultantCompInfoList = LstDistributedComponent.ToList().FindAll(compInfoObj =>
											compGuid == new Guid(compInfoObj.CompDescId) && (VersionComparer.IsComponentVersionRangeMatched(installerDataComp.Version, compInfoObj.CompVersion) || VersionComparer.CheckIfVersionStringsEqual(compInfoObj.CompVersion, installerDataComp.Version)));
										if (resultantCompInfoList != null)
										{
												if (resultantCompInfoList.Count > 0)
												{
														// Only the first match receives the option name.
														// Other records with the same id get it later in
														// GetDistributedCompOptionName. Because records are
														// shared across suite versions, the last installer
														// entry processed for a record decides its name.
														if (!string.IsNullOrEmpty(installerDataComp.OptionName))
														{
																if (installerDataComp.OptionName.Contains('$'))
																{
																		// A '$' marks a reference into the description's
																		// Strings table. For example, "$12$" is trimmed of
																		// spaces and then of '$' to "12", and compared with
																		// each Text id formatted in the current UI culture.
																		Text optionNameString = ProductXmlObj.Strings.ToList().Find(optionStr => optionStr.id.ToString(CultureInfo.CurrentUICulture).Equals(installerDataComp.OptionName.Trim().Trim(new char[] { '$' })));
																		// The localized text replaces OptionName on the
																		// installer entry itself, so the deserialized
																		// description is changed.
																		installerDataComp.OptionName = InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(optionNameString);
																}
																resultantCompInfoList.First().CompOptionName = installerDataComp.OptionName;
														}
														else
														{
																// An installer entry without an option name clears
																// any name the first match received from an earlier
																// entry.
																resultantCompInfoList.First().CompOptionName = string.Empty;
														}
												}
												// All matches are added, so one record can appear
												// under several suite versions, and twice in one
												// list if two entries match it.
												listOfCompInfo.AddRange(resultantCompInfoList);
										}
								}
						}
						return listOfCompInfo;
				}

				private void LoadSoftwareUpdateData()
				{
						SoftwareUpdate softwareUpdateObj = null;
						try
						{
								string swUpdateFilePath = null;
								// A file from the temporary folder takes precedence over the
								// default software update file whenever it exists.
								string testSWUpdateFilePath = InstallerUtilities.GetSWUpdateFileFromTempRenviLiaFolder();

								if (!string.IsNullOrEmpty(testSWUpdateFilePath) && File.Exists(testSWUpdateFilePath))
										swUpdateFilePath = testSWUpdateFilePath;
								else
										swUpdateFilePath = InstallerUtilities.GetSoftwareUpdateXmlFile();

								// When neither file exists, no extra records are added.
								if (!string.IsNullOrEmpty(swUpdateFilePath) && File.Exists(swUpdateFilePath))
								{
										softwareUpdateObj = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB.XmlSerialzeHelper.DeserializeFromXml<SoftwareUpdate>(swUpdateFilePath, null, null);
								}

								// Update components go through the same Process methods and are
								// appended after the description's own. Their descriptions are
								// still resolved relative to the description file's folder, not
								// the update file's.
								if (softwareUpdateObj != null && softwareUpdateObj.Components != null)
								{
										if (softwareUpdateObj.Components.CodesysPackageComponent != null)
												ProcessCodesysPackageComponent(softwareUpdateObj.Components.CodesysPackageComponent);

										if (softwareUpdateObj.Components.SetupComponent != null)
												ProcessSetupComponent(softwareUpdateObj.Components.SetupComponent);

										if (softwareUpdateObj.Components.FileListComponent != null)
												ProcessFileListComponent(softwareUpdateObj.Components.FileListComponent);

								}
						}
						catch (Exception e)
						{
								// Errors are logged and not rethrown, so a bad update file does
								// not fail the constructor; records appended before the error
								// remain.
								Log.Detailed.LogError(e);
						}
				}
				#endregion




				#region logic to handle unsynced installer and patchobject
				/// <summary>
				/// Dispatches on the exact runtime type, so any other type, including a subclass of
				/// the three, yields null. It returns the record already in LstDistributedComponent
				/// with the same id and version, or else a new record that is not added to the
				/// list.
				/// </summary>
				internal IComponentInfo GetComponentInfo<T>(T compObject) where T : class
				{
						IComponentInfo componentInfo = null;
						if (compObject.GetType().Equals(typeof(CodesysPackageComponent)))
						{
								var compObj = compObject as CodesysPackageComponent;
								componentInfo = GetCodesysCompInfo(compObj);
						}
						else if (compObject.GetType().Equals(typeof(SetupComponent)))
						{
								var compObj = compObject as SetupComponent;
								componentInfo = GetSetupComponentInfo(compObj);
						}
						else if (compObject.GetType().Equals(typeof(FileListComponent)))
						{
								var compObj = compObject as FileListComponent;
								componentInfo = GetFileComponentInfo(compObj);
						}

						return componentInfo;
				}

				private IComponentInfo GetCodesysCompInfo(CodesysPackageComponent codesysComp)
				{
						IComponentInfo sourceCompInfo = null;
						var codesysDescGuid = Guid.Empty;
						Version codesysVersion = null;
						var distributedCompId = Guid.Empty;
						Version distributedCompVersion = null;
						var compName = GetProductName(codesysComp);
						var compDescription = GetProductDescription(codesysComp);

						if (LstDistributedComponent != null)
						{
								Guid.TryParse(codesysComp.General.ID, out codesysDescGuid);
								Version.TryParse(codesysComp.General.Version, out codesysVersion);

								// Both sides are parsed, so the match is by value. "1.2.0" matches
								// "1.2.0" but not "1.2", because Version keeps a missing build
								// number distinct from zero. A record whose id or version does not
								// parse cannot match, and if this component's version does not
								// parse, no record matches.
								sourceCompInfo = LstDistributedComponent.FirstOrDefault(compObj
													=> Guid.TryParse(compObj.CompDescId, out distributedCompId) && distributedCompId == codesysDescGuid
													&& Version.TryParse(compObj.CompVersion, out distributedCompVersion) && distributedCompVersion == codesysVersion);
						}
						// The found record is returned as is, so changes to it affect the shared
						// list.
						return sourceCompInfo ?? new ComponentInfo(codesysComp.General.ID, codesysComp.General.Version,
																	codesysComp.Package_InstallCheck.PackageID,
																	codesysComp.Package_InstallCheck.Version,
																	null, compName,
																	compDescription, ComponentType.CodesysPackageComponent);
				}

				private IComponentInfo GetSetupComponentInfo(SetupComponent setUpComp)
				{
						IComponentInfo sourceCompInfo = null;
						var filePath = string.Empty;
						var collFileHashIdPath = new Dictionary<string, string>();
						var distributedCompId = Guid.Empty;
						Version distributedCompVersion = null;
						var setupDescGuid = Guid.Empty;
						Version setupVersion = null;
						var compName = GetProductName(setUpComp);
						var compDescription = GetProductDescription(setUpComp);

						// The key-file map is built before the lookup, but only the fallback
						// record uses it.
						if (setUpComp.Setup_InstallCheck.KeyFiles != null)
						{
								foreach (var keyFile in setUpComp.Setup_InstallCheck.KeyFiles)
								{
										if (string.IsNullOrEmpty(keyFile.DestinationInstallerProductKey))
										{
												filePath = keyFile.DestinationFolder;
												if (filePath.Contains("%"))
												{
														if (!Environment.Is64BitOperatingSystem)
														{
																filePath = Environment.ExpandEnvironmentVariables(filePath);
																//Trim invalid path chars in filepath
																filePath = filePath.Trim(Path.GetInvalidPathChars());
																// An empty folder, one still containing '%', or one
																// that does not exist is logged, but the path is
																// still used.
																if (string.IsNullOrEmpty(filePath) || filePath.Contains("%") || !Directory.Exists(filePath))
																{
																		Log.Detailed.LogErrorWithoutException(@"Directory " + filePath +
																				" does not exist in 32 bit PC's for checking key file install check for component " + compName + " ver " + setUpComp.General.Version);
																}
														}
														else
														{
																var tempPath = string.Empty;
																var indexOfLastPercent = keyFile.DestinationFolder.LastIndexOf("%");
																string subpath = keyFile.DestinationFolder.Substring(0, indexOfLastPercent + 1);
																if ((string.Equals(subpath.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase))
																		|| (string.Equals(subpath.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase))
																		|| (string.Equals(subpath.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase)))
																{
																		tempPath = keyFile.DestinationFolder.Substring(0, indexOfLastPercent) + "(x86)%" + keyFile.DestinationFolder.Substring(indexOfLastPercent + 1, keyFile.DestinationFolder.Length - indexOfLastPercent - 1);
																}
																else
																{
																		tempPath = keyFile.DestinationFolder;
																}

																filePath = Environment.ExpandEnvironmentVariables(tempPath);
																//Trim invalid path chars in filepath
																filePath = filePath.Trim(Path.GetInvalidPathChars());

																// Same check as in the 32-bit branch, applied after
																// the (x86) rewrite and expansion.
																if (string.IsNullOrEmpty(filePath) || filePath.Contains("%") || !Directory.Exists(filePath))
																{
																		Log.Detailed.LogErrorWithoutException(@"Directory " + filePath +
																				" does not exist in 64 bit PC's for checking key file install check for component " + compName + " ver " + setUpComp.General.Version + " ");
																}
														}
												}
												filePath = Path.Combine(filePath, keyFile.Name);
										}
										else
										{
												char[] charsToTrim = { '.', '\\' };
												var productKey = InstallerUtilities.GetResolvedProductKey(keyFile.DestinationInstallerProductKey);
												string instDirOfTool = InstallerUtilities.GetInstallationFolderPath(productKey);
												filePath = Directory.Exists(instDirOfTool) && !string.IsNullOrEmpty(instDirOfTool) ? Path.Combine(instDirOfTool, keyFile.DestinationFolder.TrimStart(charsToTrim), keyFile.Name) : Path.Combine(keyFile.DestinationFolder, keyFile.Name);
										}
										collFileHashIdPath.Add(keyFile.HashKey, filePath);
								}
						}

						if (LstDistributedComponent != null)
						{
								Guid.TryParse(setUpComp.General.ID, out setupDescGuid);
								Version.TryParse(setUpComp.General.Version, out setupVersion);

								sourceCompInfo = LstDistributedComponent.FirstOrDefault(compObj
										=> Guid.TryParse(compObj.CompDescId, out distributedCompId) && distributedCompId == setupDescGuid
										&& Version.TryParse(compObj.CompVersion, out distributedCompVersion) && distributedCompVersion == setupVersion);
						}

						// The fallback record carries no registry entries and no resolved product
						// key, unlike records made by ProcessSetupComponent.
						if (sourceCompInfo == null)
						{
								if (setUpComp.Setup_InstallCheck.Tool != null)
								{
										return new ComponentInfo(setUpComp.General.ID, setUpComp.General.Version, setUpComp.Setup_InstallCheck.Tool.ProductKey,
																			  setUpComp.Setup_InstallCheck.Tool.Version, collFileHashIdPath, compName, compDescription, ComponentType.SetUpComponent);
								}
								else
								{
										return new ComponentInfo(setUpComp.General.ID, setUpComp.General.Version, string.Empty, string.Empty, collFileHashIdPath, compName, compDescription, ComponentType.SetUpComponent);
								}
						}
						return sourceCompInfo;
				}

				/// <summary>
				/// Resolves key-file folders with the same 32/64-bit rules as the setup case, not
				/// through Utility.ResolveEnvironmentVariablesInString. It leaves the key files
				/// unchanged and logs no missing folders.
				/// </summary>
				private IComponentInfo GetFileComponentInfo(FileListComponent fileListComp)
				{
						var filePath = string.Empty;
						var collFileHashIdPath = new Dictionary<string, string>();
						Guid componentDescGuid = Guid.Empty;
						Version componentDescVersion = null;
						Guid distributedCompId = Guid.Empty;
						Version distributedCompVersion = null;
						IComponentInfo sourceCompInfo = null;
						var compName = GetProductName(fileListComp);
						var compDescription = GetProductDescription(fileListComp);


						foreach (var keyFile in fileListComp.File_InstallCheck.KeyFiles)
						{
								if (string.IsNullOrEmpty(keyFile.DestinationInstallerProductKey))
								{
										var tempFilePath = keyFile.DestinationFolder;
										if (tempFilePath.Contains("%"))
										{
												if (!Environment.Is64BitOperatingSystem)
												{
														tempFilePath = Environment.ExpandEnvironmentVariables(tempFilePath);
														//Trim invalid path chars in filepath
														tempFilePath = tempFilePath.Trim(Path.GetInvalidPathChars());
												}
												else
												{
														var tempPath = string.Empty;
														var indexOfLastPercent = keyFile.DestinationFolder.LastIndexOf("%");
														string subpath = keyFile.DestinationFolder.Substring(0, indexOfLastPercent + 1);
														if ((string.Equals(subpath.Trim(Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase))
														|| (string.Equals(subpath.Trim(Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase))
														|| (string.Equals(subpath.Trim(Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase)))
														{
																tempPath = keyFile.DestinationFolder.Substring(0, indexOfLastPercent) + "(x86)%" + keyFile.DestinationFolder.Substring(indexOfLastPercent + 1, keyFile.DestinationFolder.Length - indexOfLastPercent - 1);
														}
														else
														{
																tempPath = keyFile.DestinationFolder;
														}
														tempFilePath = Environment.ExpandEnvironmentVariables(tempPath);
														//Trim invalid path chars in filepath
														tempFilePath = tempFilePath.Trim(Path.GetInvalidPathChars());
												}
										}
										// As in the setup case, Path.Combine with two parts
										// inserts a separator when one is needed.
										filePath = Path.Combine(tempFilePath, keyFile.Name);
								}
								else
								{
										char[] charsToTrim = { '.', '\\' };
										var productKey = InstallerUtilities.GetResolvedProductKey(keyFile.DestinationInstallerProductKey);
										string instDirOfTool = InstallerUtilities.GetInstallationFolderPath(productKey);
										filePath = Directory.Exists(instDirOfTool) && !string.IsNullOrEmpty(instDirOfTool) ? Path.Combine(instDirOfTool, keyFile.DestinationFolder.TrimStart(charsToTrim), keyFile.Name) : Path.Combine(keyFile.DestinationFolder, keyFile.Name);
								}
								collFileHashIdPath.Add(keyFile.HashKey, filePath);
						}

						if (LstDistributedComponent != null)
						{
								Guid.TryParse(fileListComp.General.ID, out componentDescGuid);
								Version.TryParse(fileListComp.General.Version, out componentDescVersion);

								// Same by-value Guid and Version match as in GetCodesysCompInfo;
								// the freshly built map is discarded when an existing record is
								// found.
								sourceCompInfo = LstDistributedComponent.FirstOrDefault(compObj
										=> Guid.TryParse(compObj.CompDescId, out distributedCompId) && distributedCompId == componentDescGuid
										&& Version.TryParse(compObj.CompVersion, out distributedCompVersion) && distributedCompVersion == componentDescVersion);
						}

						return sourceCompInfo ?? new ComponentInfo(fileListComp.General.ID, fileListComp.General.Version, collFileHashIdPath, compName,
																		 compDescription, ComponentType.FileListComponent);
				}
				#endregion

				#region common methods
				/// <summary>
				/// Static because it needs only the component. An object of any other type leaves
				/// the name empty, which is returned at once.
				/// </summary>
				private static string GetProductName<T>(T compObject) where T : class
				{
						string compName = string.Empty;
						IList<Text> productNameAsTexts = new List<Text>();

						if (compObject.GetType().Equals(typeof(CodesysPackageComponent)))
						{
								var compObj = compObject as CodesysPackageComponent;
								compName = compObj.General.Name;
								productNameAsTexts = compObj.Strings.ToList();
						}
						else if (compObject.GetType().Equals(typeof(SetupComponent)))
						{
								var compObj = compObject as SetupComponent;
								compName = compObj.General.Name;
								productNameAsTexts = compObj.Strings.ToList();
						}
						else if (compObject.GetType().Equals(typeof(FileListComponent)))
						{
								var compObj = compObject as FileListComponent;
								compName = compObj.General.Name;
								productNameAsTexts = compObj.Strings.ToList();
						}

						if (string.IsNullOrEmpty(compName))
								return compName;

						// A '$' name is a Strings reference: "$7$" becomes "7" and is compared
						// with each Text id formatted in the current UI culture; the localized
						// result replaces the name.
						if (compName.Contains('$'))
						{
								var productNameText = productNameAsTexts.ToList()
																				.Find(compNameStr =>
																				  compNameStr.id.ToString(CultureInfo.CurrentUICulture).Equals(compName.Trim().Trim(new char[] { '$' })));
								compName = InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(productNameText);
						}

						if (!string.IsNullOrEmpty(compName))
								return compName.Trim();
						return compName;
				}

				/// <summary>
				/// Not static because it reads abDescXml to resolve descriptions that point to
				/// files.
				/// </summary>
				private string GetProductDescription<T>(T compObject) where T : class
				{
						string compDescription = string.Empty;
						IList<Text> productDescriptionAsTexts = new List<Text>();

						if (compObject.GetType().Equals(typeof(CodesysPackageComponent)))
						{
								var compObj = compObject as CodesysPackageComponent;
								compDescription = compObj.General.Description;
								productDescriptionAsTexts = compObj.Strings.ToList();
						}
						else if (compObject.GetType().Equals(typeof(SetupComponent)))
						{
								var compObj = compObject as SetupComponent;
								compDescription = compObj.General.Description;
								productDescriptionAsTexts = compObj.Strings.ToList();
						}
						else if (compObject.GetType().Equals(typeof(FileListComponent)))
						{
								var compObj = compObject as FileListComponent;
								compDescription = compObj.General.Description;
								productDescriptionAsTexts = compObj.Strings.ToList();
						}

						if (string.IsNullOrEmpty(compDescription))
								return compDescription;

						if (compDescription.Contains('$'))
						{
								var productDescriptionText = productDescriptionAsTexts.ToList()
																				.Find(optionStr =>
																						 optionStr.id.ToString(CultureInfo.CurrentUICulture)
																						 .Equals(compDescription.Trim().Trim(new char[] { '$' })));
								compDescription = InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(productDescriptionText);

								// Only localized descriptions are checked. For example, with the
								// description file at C:\AB\desc.xml and text docs\readme.txt, the
								// result is C:\AB\docs\readme.txt. Literal descriptions are kept
								// as written.
								if (InstallMgrModelHelper.CheckDescriptionStringType(compDescription, abDescXml) == DescriptionStringType.File)
								{
										compDescription = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(abDescXml), compDescription));
								}
						}

						if (!string.IsNullOrEmpty(compDescription))
								return compDescription.Trim();

						return compDescription;

				}
				#endregion

				#region display package name
				private void GetDistributedCompOptionName()
				{
						// Works on a snapshot of records with a null or empty option name. Each
						// takes the name of the first record with the same CompDescId that has
						// one, or else string.Empty. For example, a software update record whose
						// id already has the name "Runtime" gets "Runtime".
						foreach (var item in LstDistributedComponent.ToList().FindAll(compInfo => compInfo.CompOptionName == string.Empty || compInfo.CompOptionName == null).ToList())
						{
								// Ids are compared as strings, not as Guids, so ids that differ
								// only in letter case or braces do not share names. The record
								// itself is never picked, because it has no name.
								var compInfoObj = LstDistributedComponent.ToList().FirstOrDefault(compInfo => item.CompDescId == compInfo.CompDescId && !string.IsNullOrEmpty(compInfo.CompOptionName));
								item.CompOptionName = compInfoObj != null ? compInfoObj.CompOptionName : string.Empty;
						}
				}
				#endregion

		}
}
