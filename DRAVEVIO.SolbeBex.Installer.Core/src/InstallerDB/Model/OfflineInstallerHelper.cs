/*
 * Decides which installed options could not be fully upgraded from a prepared offline installer.
 * It checks each outdated component against the component ids listed in that installer's data XML.
 * Two sources from the installer data manager are combined: components of the latest Drive
 * Application Builder version, and components of previously installed products that report an
 * older installed version. Each source is deduplicated by component id and installed version. An
 * option is reported as soon as any one of its outdated components is absent from the XML.
 */
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model
{
	public class OfflineInstallerHelper
	{
		#region Offline Installer

		//Check which option's products can't be upgrade to latest version from a list of selected products
		/// <summary>
		/// Check which option's products can't be upgrade to latest version
		/// from a list of selected products using offline data xml.
		/// </summary>
		/// <returns>List of option names whose products can't be upgraded to latest version.</returns>
		public List<string> IsAllInstalledOptionIsNotUpgradableOffline(string offlineDataXmlFilePath)
		{
			Log.Detailed.LogInformation("Checking Completeness of offline instsller to upgrade all installed components");

			List<string> invalidOptionLst = new List<string>();
			List<string> validOptionLst = new List<string>();
			try
			{
				XElement offlineDataXml = XElement.Load(offlineDataXmlFilePath);

				// The helper builds its result with ToList, which returns a writable list, so
				// previous-product components can be appended to it below.
				IList<IComponentInstallData> allInstCompts = GetLatestABVersionComponentsInstalled();
				foreach (IComponentInstallData previousComp in GetPreviousInstalledComponentsAndNeedsUpdate())
				{
					allInstCompts.Add(previousComp);
				}
				foreach (IComponentInstallData component in allInstCompts)
				{
					// Once an option is marked invalid, its remaining components are skipped;
					// names are trimmed, so "Base " and "Base" count as one option.
					if (invalidOptionLst.Contains(component.OptionName.Trim()))
					{
						continue;
					}
					Version latestAvailableVersion = null;
					// If CompDescVersion does not parse, latestAvailableVersion is left null.
					Version.TryParse(component.CompDescVersion, out latestAvailableVersion);
					// Only components installed below the described version are looked up in the
					// offline data; for example, installed 1.2 against described 1.3 is checked,
					// while 1.3 against 1.3 is not.
					if (component.CompInstalledProductVersion < latestAvailableVersion)
					{
						// Ids are compared as parsed GUIDs after lowercasing, so letter case and
						// GUID formatting in the XML do not matter; only whether a match exists is
						// used.
						XElement compXelmt = offlineDataXml.Descendants("Component").
							Where(el => Guid.Parse(((string)el.Attribute("id")).ToLower()) == Guid.Parse(component.CompDescId.ToLower())).Select(el => el.Parent).FirstOrDefault();
						if (compXelmt == null)
						{
							Log.Detailed.LogInformation("component {0} is missing in prapared offline installer", component.CompDescId);
							invalidOptionLst.Add(component.OptionName.Trim());
						}
						else if (!validOptionLst.Contains(component.OptionName.Trim()))
						{
							validOptionLst.Add(component.OptionName.Trim());
						}
					}

				}

			}
			catch (Exception ex)
			{
				// Any exception, such as a missing file or a malformed id in the XML, ends the
				// scan; the options collected up to that point are still returned.
				string failureMessage = "Failed to detect the Completeness of offline instsller to upgrade all installed components.";
				Log.Detailed.LogInformation("{0}.{1}", failureMessage, ex.Message);
				Log.Detailed.HandleException(failureMessage, ex);
			}
			return invalidOptionLst;
		}


		private IList<IComponentInstallData> GetLatestABVersionComponentsInstalled()
		{
			// Keeps the first entry per pair of component id and installed version; for example,
			// two entries for the same id at 2.0 become one, while 2.0 and 2.1 stay separate.
			return InstallerDataMgr.Instance.InstallerVersionChkrInstance.GetLatestABVersionComponentsInstalled(InstallerDataMgr.Instance.DABVersionDescriptionFilePath)
			   .GroupBy(comp => new { comp.CompDescId, comp.CompInstalledProductVersion })
			   .Select(uniqComp => uniqComp.First()).ToList();
		}

		private IList<IComponentInstallData> GetPreviousInstalledComponentsAndNeedsUpdate()
		{
			List<IComponentInstallData> installedComptsLst = new List<IComponentInstallData>();
			IVersionChecker1 InstallerVersionChkrInstance = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
			IList<PreviousProductInfo> installedProductsLst = InstallerDataMgr.Instance.GetAllCbpOpnComponents();
			IComponentResult isInstalledResult = null;
			foreach (PreviousProductInfo prevProduct in installedProductsLst)
			{
				foreach (IInstallerCbpComponent component in prevProduct.LstComponents)
				{
					// Components whose install key is empty or only whitespace are not checked.
					if (string.IsNullOrEmpty(component.InstallKey) || string.IsNullOrEmpty(component.InstallKey.Trim()))
					{
						continue;
					}

					isInstalledResult = InstallerVersionChkrInstance.CheckIfComponentInstalled(
						component.Id.ToString(),
						component.Version,
						InstallerDataMgr.Instance.DABVersionDescriptionFilePath,
						false);

					// Only components reported as OlderVersionInstalled, meaning an older version is
					// installed, need an upgrade.
					if (isInstalledResult != null && isInstalledResult.CompInstallStatus == ComponentInstalledStatus.OlderVersionInstalled)
					{
						installedComptsLst.Add(isInstalledResult.GetCompInstallData);
					}
				}
			}

			List<IComponentInstallData> previousInstalledComponentsAndNeedsUpdate = new List<IComponentInstallData>();
			foreach (IComponentInstallData comp in installedComptsLst)
			{
				previousInstalledComponentsAndNeedsUpdate.Add(comp);
			}
			// Applies the same rule as the latest-version list, so a component shared by several
			// previous products is counted once per installed version.
			return previousInstalledComponentsAndNeedsUpdate.GroupBy(comp => new { comp.CompDescId, comp.CompInstalledProductVersion })
							   .Select(uniqComp => uniqComp.First()).ToList();
		}
		#endregion

	}
}
