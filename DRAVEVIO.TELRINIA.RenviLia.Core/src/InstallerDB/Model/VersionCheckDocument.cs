/*
 * Deserializes a Product XML through XmlSerialzeHelper to get a released version and a release
 * label. The label, and in one path the latest released version, are stored on the shared
 * InstallerDataMgr singleton. The parameterless constructor reads VersionCheckXmlFilePath with the
 * extra arguments null and "1.1". GetReleaseLabelFromXml uses the given file, falls back to the
 * configured path, and matches the label against a freshly set InstallerReleasedVersion.
 */
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using System.Linq;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model
{
  public class VersionCheckDocument
  {
    public VersionCheckDocument()
    {
      InstallerDataMgr instance = InstallerDataMgr.Instance;
      var data = XmlSerialzeHelper.DeserializeFromXml<Product>(instance.VersionCheckXmlFilePath, null, "1.1");
      ReleasedVersion = data.Version;
      // Takes the entry whose version equals the product version; when none matches, an empty
      // label is stored.
      var releasedAbVersion = data.AutomationBuilderVersions.FirstOrDefault(x => x.Version.Equals(ReleasedVersion));
      var strAbReleaseLabel = releasedAbVersion != null ? releasedAbVersion.ReleaseLabel : null;
      instance.ReleaseLabel = !string.IsNullOrEmpty(strAbReleaseLabel) ? strAbReleaseLabel : string.Empty;
    }

    public VersionCheckDocument(string filePath)
    {
      Product product = XmlSerialzeHelper.DeserializeFromXml<Product>(filePath);
      // When deserialization returns null, ReleasedVersion stays null and no label is touched.
      if (product == null)
        return;
      this.ReleasedVersion = product.Version;
    }

    public string ReleasedVersion { get; private set; }

    public void GetReleaseLabelFromXml(string filePath)
    {
      try
      {
        var data = XmlSerialzeHelper.DeserializeFromXml<Product>(filePath);
        if (data == null)
        {
          // A null result from the given file makes the configured VersionCheckXmlFilePath the
          // source instead.
          data = XmlSerialzeHelper.DeserializeFromXml<Product>(InstallerDataMgr.Instance.VersionCheckXmlFilePath);
        }

        //Always take latest released AB version for installation.
        GetDistributedReleasedABVersion();
        // The match uses InstallerReleasedVersion, which the call just above has refreshed, not
        // the version read from the document. No match, or a blank label, stores an empty string.
        var releasedAbVersion = data.AutomationBuilderVersions.FirstOrDefault(x => x.Version.Equals(InstallerDataMgr.Instance.InstallerReleasedVersion));

        InstallerDataMgr.Instance.ReleaseLabel = releasedAbVersion != null && !string.IsNullOrEmpty(releasedAbVersion.ReleaseLabel) ?
                                                  releasedAbVersion.ReleaseLabel : string.Empty;
      }
      catch
      {
        // Any exception is swallowed and logged, so the ReleaseLabel previously stored on the
        // singleton is kept.
        Log.Detailed.LogInformation("Error occurred while fetching release label.");
      }
    }

    /// <summary>
    /// Get released AB version's string from AB VD XML File.use
    /// </summary>
    /// <returns>Released AB version in string</returns>
    private string GetDistributedReleasedABVersion()
    {
      var abVersionChecker = InstallerDataMgr.Instance.InstallerVersionCheckerInstance;
      // Get latest released version
      InstallerDataMgr.Instance.InstallerReleasedVersion =
        !string.IsNullOrEmpty(InstallerDataMgr.Instance.VersionCheckXmlFilePath) ? abVersionChecker.GetAutomationBuilderLatestReleasedVersion(InstallerDataMgr.Instance.VersionCheckXmlFilePath) : string.Empty;

      return InstallerDataMgr.Instance.InstallerReleasedVersion;
    }

  }
}
