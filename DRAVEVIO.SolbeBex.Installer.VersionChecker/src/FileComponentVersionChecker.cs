using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
  /// <summary>
  /// Checks whether a file-list component is installed by confirming that each key file exists and
  /// passes an MD5 comparison, stopping at the first file that fails. On success it reports the
  /// description version as the installed version and a key file's creation time as the install
  /// date. Both stay at their defaults until a check succeeds.
  /// </summary>
  internal class FileComponentVersionChecker : ComponentVersionChecker
  {
    #region Fields
    /// <summary>
    /// Item1 of each tuple is the key file's path, and the dictionary key itself is passed to the
    /// MD5 comparison.
    /// </summary>
    private Dictionary<string, Tuple<string, string>> keyFileIdPathColl;
    private Version compInstalledVersion;
    private string compXmlVersion;
    private Version parsedVersion;
    DateTime _date;
    #endregion

    public FileComponentVersionChecker(Dictionary<string, Tuple<string, string>> keyFileCollection,
      string compVersion)
    {
      this.keyFileIdPathColl = keyFileCollection;
      this.compXmlVersion = compVersion;
    }

    /// <summary>
    /// Component installed version
    /// </summary>
    public override Version ComponentInstalledVersion
    {
      get
      {
        return this.compInstalledVersion;
      }
    }
    /// <summary>
    /// creation date of the key files
    /// </summary>
    public override DateTime ComponentInstalledDate
    {
      get { return this._date; }
    }

    public override ComponentInstalledStatus CheckIfComponentInstalled()
    {
      #region Contracts
      ErrorBase.Require(this.keyFileIdPathColl != null);
      #endregion
      try
      {
        // An empty collection skips the loop and reports Installed with a default date.
        foreach (var keyFileId in this.keyFileIdPathColl.Keys)
        {
          if (!File.Exists(this.keyFileIdPathColl[keyFileId].Item1))
          {
            ErrorBase.WriteToLog(string.Format("File {0} doesnot exist.", Path.GetFileNameWithoutExtension(this.keyFileIdPathColl[keyFileId].Item1)));
            return ComponentInstalledStatus.NotInstalled;

          }
          else
          {
            if (!HashCheckUtility.CheckIfHashedFilesEqual(this.keyFileIdPathColl[keyFileId].Item1,
              HashAlgorithmType.MD5, keyFileId))
            {
              ErrorBase.WriteToLog(string.Format("File hash of {0} does not matches.", Path.GetFileNameWithoutExtension(this.keyFileIdPathColl[keyFileId].Item1)));
              return ComponentInstalledStatus.NotInstalled;
            }
          }
          // This is overwritten for each file, so the reported date is the creation time of the
          // last file enumerated.
          _date = File.GetCreationTime(this.keyFileIdPathColl[keyFileId].Item1);
        }
        // The version comes from the description, not from the files; an unparsable string such as
        // "abc" leaves it null while still returning Installed.
        compInstalledVersion = Version.TryParse(this.compXmlVersion, out parsedVersion) ? parsedVersion : null;
        return ComponentInstalledStatus.Installed;
      }
      catch
      {
        // Any exception raised while checking the files yields SystemError instead of propagating.
        return ComponentInstalledStatus.SystemError;
      }
    }

    public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
    {
      throw new NotSupportedException();
    }
  }
}
