using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using _3S.CoDeSys.Compression.Zip;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Compression
{
  /// <summary>
  /// This class provides helper methods for zipping file and folder structures.
  /// </summary>
  [Obsolete("Use ZipUtil instead.")]
  public static class ZipHelper
  {
    #region CreateZipFile

    /// <summary>
    /// Creates the zip file.
    /// </summary>
    /// <param name="srcPath">The source path.</param>
    /// <param name="searchPattern">The search pattern.</param>
    /// <param name="searchOption">The search option.</param>
    /// <param name="isDeleteFilesAfterZip">if set to <c>true</c> [is delete files after excecute zip].</param>
    /// <param name="dstZipFolderPath">The destination zip folder path.</param>
    /// <param name="zipFileNameWithoutExt">Name of the zip file.</param>
    public static void CreateZipFile(string srcPath, string searchPattern = "*.*", SearchOption searchOption = SearchOption.AllDirectories, bool isDeleteFilesAfterZip = false, string dstZipFolderPath = "", string zipFileNameWithoutExt = "")
    {
      // If the source path exists neither as a folder nor as a file, the call does nothing and
      // raises no exception.
      if (Directory.Exists(srcPath) || File.Exists(srcPath))
      {
        searchPattern = string.IsNullOrEmpty(searchPattern) ? "*.*" : searchPattern;
        // By default the archive goes beside the source and is named after it: the folder
        // "C:\p\proj" gives "C:\p\proj.zip".
        dstZipFolderPath = string.IsNullOrEmpty(dstZipFolderPath) ? Path.GetDirectoryName(srcPath) : dstZipFolderPath;
        zipFileNameWithoutExt = string.IsNullOrEmpty(zipFileNameWithoutExt)
                                  ? Directory.Exists(srcPath)
                                      ? new DirectoryInfo(srcPath).Name
                                      : File.Exists(srcPath)
                                          ? Path.GetFileNameWithoutExtension(srcPath)
                                          : zipFileNameWithoutExt
                                  : zipFileNameWithoutExt;

        string zipFilePath = Path.Combine(dstZipFolderPath, $"{zipFileNameWithoutExt}.zip");
        // Do not catch exceptions within compression step
        Directory.CreateDirectory(dstZipFolderPath);

        // Clear read-only attribute of source and destination directories and of source zip file (if it exists) to allow zip execution.
        DirectoryInfo srcDirInfo = new DirectoryInfo(srcPath);
        srcDirInfo.Attributes &= ~FileAttributes.ReadOnly;

        DirectoryInfo dstDirInfo = new DirectoryInfo(dstZipFolderPath);
        dstDirInfo.Attributes &= ~FileAttributes.ReadOnly;

        FileInfo zipFile = new FileInfo(zipFilePath);
        // FileInfo.Create overwrites an existing archive of the same name.
        using (ZipOutputStream zipOutStream = new ZipOutputStream(zipFile.Create()))
        {
          zipOutStream.SetLevel(5);
          // Entry names are the file paths with this prefix removed: "C:\p\sub\a.txt" under "C:\p"
          // becomes "sub\a.txt".
          bool isSrcFile = File.Exists(srcPath);
          string srcPathInfo = $"{(isSrcFile ? Path.GetDirectoryName(srcPath) : srcPath)}{Path.DirectorySeparatorChar}";
          string[] filenames = isSrcFile ? new[] { srcPath } : Directory.GetFiles(srcPath, searchPattern, searchOption);

          foreach (string file in filenames)
          {
            using (FileStream fileStream = File.OpenRead(file))
            {
              byte[] buffer = new byte[fileStream.Length];
              fileStream.Read(buffer, 0, buffer.Length);
              ZipEntry entry = new ZipEntry(file.Replace(srcPathInfo, string.Empty));
              zipOutStream.PutNextEntry(entry);
              zipOutStream.Write(buffer, 0, buffer.Length);
            }

            // Each source file is deleted right after it is written, so an exception partway
            // leaves the earlier files only in the archive.
            if (isDeleteFilesAfterZip && File.Exists(file))
              File.Delete(file);
          }
        }

        // Clear read-only attribute on zipFile for '.project' file directly after storing it
        zipFile.Refresh();
        zipFile.Attributes &= ~FileAttributes.ReadOnly;
      }
    }

    #endregion


    #region ExtractZipFile

    /// <summary>
    /// Extracts the zip file.
    /// </summary>
    /// <param name="srcZipFilePath">The source zip file path.</param>
    /// <param name="searchPattern">The search pattern.</param>
    /// <param name="searchOption">The search option.</param>
    /// <param name="isCreateZipFolder">if set to <c>true</c> [is create zip folder].</param>
    /// <param name="isOverWrite">if set to <c>true</c> [is over write].</param>
    /// <param name="dstFolderPath">The destination folder path.</param>
    public static void ExtractZipFile(string srcZipFilePath, string searchPattern = "*.*", SearchOption searchOption = SearchOption.AllDirectories, bool isCreateZipFolder = true, bool isOverWrite = true, string dstFolderPath = "")
    {
      // Check if we got a file and if its really a zip file
      if (File.Exists(srcZipFilePath) && Path.GetExtension(srcZipFilePath).ToLower() == ".zip")
      {
        // Little bit of preparation
        searchPattern = !string.IsNullOrEmpty(searchPattern) ? searchPattern : "*.*";
        // The default destination is the archive's folder. With isCreateZipFolder, a subfolder
        // named after the archive is added: "D:\x\a.zip" extracts into "D:\x\a".
        dstFolderPath = !string.IsNullOrEmpty(dstFolderPath) ? dstFolderPath : Path.GetDirectoryName(srcZipFilePath);
        if (isCreateZipFolder)
        {
          // Create a folder with the name of the zip file in the destination folder
          dstFolderPath = Path.Combine(dstFolderPath, Path.GetFileNameWithoutExtension(srcZipFilePath));
        }

        // Create the folder if it doesn't exists
        Directory.CreateDirectory(dstFolderPath);

        // Get source zip directory path if exists, for files which are not at base path of zip file
        string srcZipDirPath = GetSourceZipDirectoryPath(srcZipFilePath);

        // Read the zip file
        using (FileStream fileStreamIn = File.OpenRead(srcZipFilePath))
        {
          // This is the second pass over the archive; GetSourceZipDirectoryPath has already read
          // it once.
          ZipInputStream zipInStream = new ZipInputStream(fileStreamIn);

          // For each entry in the zip file...
          ZipEntry entry;
          while ((entry = zipInStream.GetNextEntry()) != null)
          {
            // Get the new relative path of the file
            string relativeZipEntryPath = GetRelativeZipEntryPath(entry.Name, srcZipDirPath);

            // Directory entries and other names without a file part yield an empty path and are
            // skipped.
            if (!string.IsNullOrEmpty(relativeZipEntryPath))
            {
              // combine the destination folder with the relative file path
              string fileName = Path.Combine(dstFolderPath, relativeZipEntryPath);
              // Only write entries which end up inside the destination folder
              if (!IsInsideFolder(fileName, dstFolderPath))
                continue;
              // we need the relative directory path to tell it CreateDirectory()
              string directoryName = Path.GetDirectoryName(fileName);

              // Check for Option_AllSubfolders & Pattern
              if (searchOption == SearchOption.AllDirectories || directoryName == dstFolderPath)
              {
                // The pattern is matched by extension only, and case-sensitively: "*.txt" keeps
                // "a.txt" but not "a.TXT", while "*.*" keeps everything.
                if ("*.*" == searchPattern || Path.GetExtension(searchPattern) == Path.GetExtension(fileName))
                {
                  // An existing file is rewritten only when isOverWrite is set or when it is older
                  // than the entry's timestamp.
                  FileInfo fileInfo = new FileInfo(fileName);
                  // Check if we can overwrite existing files
                  if (!fileInfo.Exists || isOverWrite || DateTime.Compare(fileInfo.LastWriteTime, entry.DateTime) < 0)
                  {
                    // Create destination directory
                    Directory.CreateDirectory(directoryName);
                    DirectoryInfo dirInfo = new DirectoryInfo(directoryName);

                    // Clear readOnly attribut of parent directory to allow to write in it
                    dirInfo.Attributes = dirInfo.Attributes & ~FileAttributes.ReadOnly;

                    // Write the file to ther destination directory
                    using (FileStream fileStreamOut = File.Create(fileName))
                    {
                      int size = 2048;
                      byte[] data = new byte[2048];
                      while (true)
                      {
                        // Read returns 0 at the end of the current entry, not at the end of the
                        // archive.
                        size = zipInStream.Read(data, 0, data.Length);
                        if (size <= 0)
                          break;
                        fileStreamOut.Write(data, 0, size);
                      }
                    }

                    // Clear read-only attribute of file to allow usage
                    fileInfo.Refresh();
                    fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Finds the prefix to strip from rooted entry names: the folder of the rooted file entry with
    /// the fewest path segments, plus a separator. Example: "C:\a\b\x.txt" and "C:\a\y.txt" give
    /// "C:\a\". Returns an empty string when no entry is rooted.
    /// </summary>
    private static string GetSourceZipDirectoryPath(string srcZipFilePath)
    {
      string srcZipDirPath = string.Empty;
      List<string> validZipPaths = new List<string>();

      using (FileStream fileStreamIn = File.OpenRead(srcZipFilePath))
      {
        ZipInputStream zipInStream = new ZipInputStream(fileStreamIn);

        ZipEntry entry;
        while ((entry = zipInStream.GetNextEntry()) != null)
        {
          if (string.IsNullOrEmpty(Path.GetFileName(entry.Name)) == false && Path.IsPathRooted(entry.Name))
          {
            validZipPaths.Add(entry.Name);
          }
        }
      }

      if (validZipPaths.Count > 0)
      {
        // OrderBy is stable, so when two entries have equal depth, the earlier one in the archive
        // wins.
        string directoryName = Path.GetDirectoryName(validZipPaths.OrderBy(zipPath => zipPath.Split(Path.DirectorySeparatorChar).Length).ToList()[0]);
        srcZipDirPath = $"{directoryName}{Path.DirectorySeparatorChar}";
      }

      return srcZipDirPath;
    }

    /// <summary>
    /// The appended separator keeps "C:\out2\f" from counting as inside "C:\out". GetFullPath
    /// resolves ".." segments first, so a name such as "..\f" ends up outside and is rejected.
    /// </summary>
    private static bool IsInsideFolder(string path, string folderPath)
    {
      string fullFolderPath = Path.GetFullPath(folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      string fullPath = Path.GetFullPath(path);
      // The comparison ignores case.
      return fullPath.StartsWith(fullFolderPath, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns an empty string for entries without a file name. Relative names get '/' converted to
    /// the platform separator. Rooted names lose the srcZipDirPath prefix, e.g. "C:\a\b\x.txt"
    /// becomes "b\x.txt" with prefix "C:\a\".
    /// </summary>
    private static string GetRelativeZipEntryPath(string zipEntryName, string srcZipDirPath)
    {
      string relativeZipEntryName = string.Empty;
      if (string.IsNullOrEmpty(Path.GetFileName(zipEntryName)) == false)
      {
        // Check whether zip file path is a relative path or an absolute path
        if (Path.IsPathRooted(zipEntryName) == false)
        {
          // Replace '/' with '\\'
          string allPattern = @"/";
          string allReplace = Path.DirectorySeparatorChar.ToString();
          Regex regex = new Regex(allPattern);
          if (regex.IsMatch(zipEntryName))
          {
            relativeZipEntryName = regex.Replace(zipEntryName, allReplace);
          }
          else
          {
            relativeZipEntryName = zipEntryName;
          }
        }
        else
        {
          // Remove source zip directory path to allow correct relative path creation
          relativeZipEntryName = zipEntryName.Replace(srcZipDirPath, string.Empty);
        }
      }

      return relativeZipEntryName;
    }

    #endregion
  }
}
