using System;
using System.IO;
using System.Linq;

using DRAVEVIO.SolbeBex.Installer.Utilities;

using _3S.CoDeSys.Compression.Zip;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DRAVEVIO.SolbeBex.Installer.Pages
{
    /// <summary>
    /// Helper class to perform compression and decompression related operations 
    /// on Folders/Files. Zip Library of 3s is used as the inflating util
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// Set only while ExtractCustomExntPackage runs and reset in its finally block. While it is
        /// false, ExtractZipFile accepts only ".zip" archives.
        /// </summary>
        private static bool customExtensionFlag;
        /// <summary>
        /// API to compress a Directory along with its sub-directories
        /// </summary>
        /// <param name="srcPath">Source path of folder</param>
        /// <param name="searchPattern">Pattern to filter the files during compression</param>
        /// <param name="searchOption">Search option to be used for searching files during 
        /// compression</param>
        /// <param name="dstZipFolderPath">Destination folder path</param>
        /// <param name="zipFileNameWithoutExt">Zip file name without extention</param>
        /// <exception cref="RetryFailedException">Thrown when retry for the file operation fails</exception>
        public static void CreateZipFile(
            string srcPath,
            string searchPattern = "*.*",
            SearchOption searchOption = SearchOption.AllDirectories,
            string dstZipFolderPath = "",
            string zipFileNameWithoutExt = "")
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(srcPath));

            if (Utility.IsDirectoryExists(srcPath) || Utility.IsFileExists(srcPath))
            {
                searchPattern = string.IsNullOrEmpty(searchPattern) ? "*.*" : searchPattern;

                dstZipFolderPath = string.IsNullOrEmpty(dstZipFolderPath) ?
                                    Utility.GetDirectoryPath(srcPath) :
                                    dstZipFolderPath;

                zipFileNameWithoutExt =
                               string.IsNullOrEmpty(zipFileNameWithoutExt) ?
                               Utility.IsDirectoryExists(srcPath) ? new DirectoryInfo(srcPath).Name :
                               (Utility.IsFileExists(srcPath) ? Utility.GetFileNameWithoutExtension(srcPath) : zipFileNameWithoutExt) : zipFileNameWithoutExt;

                var dstZipFilePath = Utility.GetCombinedPath(dstZipFolderPath,
                    zipFileNameWithoutExt + ".zip");

                // Create the destination zip folder and remove the read-only attribute
                Utility.CreateDirectoryWithRetry(dstZipFolderPath).Attributes &= ~FileAttributes.ReadOnly;
                var dstZipFileInfo = new FileInfo(dstZipFilePath);

                using (var zipOutStream = new ZipOutputStream(Utility.CreateFileWithRetry(dstZipFileInfo)))
                {
                    zipOutStream.SetLevel(5);

                    // The trailing separator makes stripping yield relative entry names. For
                    // example, "C:\src\sub\a.txt" minus "C:\src\" gives "sub\a.txt".
                    var isSrcFile = Utility.IsFileExists(srcPath);
                    var srcDir = (isSrcFile ? Utility.GetDirectoryPath(srcPath) : srcPath) + Path.DirectorySeparatorChar;

                    foreach (var fileName in isSrcFile ? new[] { srcPath } : Directory.GetFiles(srcPath, searchPattern, searchOption))
                    {
                        using (var fileStream = Utility.OpenFileForReadWithRetry(fileName))
                        {
                            // The whole file is held in memory before it is written to the
                            // archive.
                            var buffer = new byte[fileStream.Length];
                            fileStream.Read(buffer, 0, buffer.Length);
                            var entry = new ZipEntry(fileName.Replace(srcDir, string.Empty));

                            zipOutStream.PutNextEntry(entry);
                            zipOutStream.Write(buffer, 0, buffer.Length);
                        }
                    }
                }

                // Refresh/update the destination zip archive
                dstZipFileInfo.Refresh();
                // After Refresh, the attributes reflect the archive that was just written.
                dstZipFileInfo.Attributes &= ~FileAttributes.ReadOnly;
            }
        }


        /// <summary>
        /// API to extract a zip archive
        /// </summary>
        /// <param name="srcZipFilePath">Source zip file path</param>
        /// <param name="searchPattern">Pattern to filter the files during extraction</param>
        /// <param name="searchOption">Search option to be used for searching files during 
        /// extraction</param>
        /// <param name="isCreateZipFolder">Flag to specify whether an inner folder should be created 
        /// with zip file name to extract the archive or not</param>
        /// <param name="isOverWrite">Flag to specify whether to overwrite the extracted files or not</param>
        /// <param name="dstFolderPath">Destination folder path</param>
        /// <exception cref="RetryFailedException">Thrown when retry for the file operation fails</exception>
        public static void ExtractZipFile(string srcZipFilePath,
            string searchPattern = "*.*",
            SearchOption searchOption = SearchOption.AllDirectories,
            bool isCreateZipFolder = true,
            bool isOverWrite = true,
            string dstFolderPath = "")
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(srcZipFilePath));
            var extension = string.Empty;
            // The required extension is ".zip" by default. While the custom-package flag is set,
            // it is the archive's own extension, so any extension passes this check.
            if (customExtensionFlag)
            {
                extension = Path.GetExtension(srcZipFilePath);
            }
            extension = string.IsNullOrEmpty(extension) ? ".zip" : extension;
            Log.Detailed.Require(extension == Utility.GetFileExtension(srcZipFilePath).ToLower());

            if (Utility.IsFileExists(srcZipFilePath))
            {
                searchPattern = !string.IsNullOrEmpty(searchPattern) ? searchPattern : "*.*";

                dstFolderPath = !string.IsNullOrEmpty(dstFolderPath) ?
                            dstFolderPath :
                            Utility.GetDirectoryPath(srcZipFilePath);

                if (isCreateZipFolder)
                {
                    dstFolderPath = Path.Combine(dstFolderPath, Utility.GetFileNameWithoutExtension(srcZipFilePath));
                }

                Utility.CreateDirectoryWithRetry(dstFolderPath);

                // This ends with exactly one separator so the prefix test in IsPathInsideFolder
                // cannot match a sibling folder. For example, "C:\out\" is not a prefix of
                // "C:\out2\a.txt".
                var dstFolderFullPath = Path.GetFullPath(string.IsNullOrEmpty(dstFolderPath) ? "." : dstFolderPath)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

                using (var fileStreamRdr = Utility.OpenFileForReadWithRetry(srcZipFilePath))
                {
                    // The first pass reads every entry to find the common root of rooted entry
                    // names. It consumes the stream, so the position must be reset before the
                    // second pass.
                    var srcZipDirPath = GetSourceZipDirectoryPath(fileStreamRdr);

                    fileStreamRdr.Position = 0;
                    var zipInStream = new ZipInputStream(fileStreamRdr);

                    for (var zipEntry = zipInStream.GetNextEntry(); zipEntry != null; zipEntry = zipInStream.GetNextEntry())
                    {
                        // This is empty for entries with no file name, such as directory entries.
                        // Those entries are skipped.
                        var relativeZipEntryPath = GetRelativeZipEntryPath(zipEntry.Name, srcZipDirPath);

                        if (!string.IsNullOrEmpty(relativeZipEntryPath))
                        {
                            // Construct the destination entry path (combination of folder path + file path relative to rootdir)
                            var dstEntryPath = Utility.GetCombinedPath(dstFolderPath, relativeZipEntryPath);

                            // Get the destination entry's directory
                            var dstEntryDirPath = Utility.GetDirectoryPath(dstEntryPath);

                            // If the code comes here intial time then 
                            // destination entry dir path should be equals to destination folder path.
                            if (IsPathInsideFolder(dstEntryPath, dstFolderFullPath) &&
                                (searchOption == SearchOption.AllDirectories ||
                                dstEntryDirPath == dstFolderPath))
                            {
                                // Only the extension is compared. "*.txt" and "a*.txt" both keep
                                // every ".txt" entry, and "*.*" keeps everything.
                                if ("*.*" == searchPattern ||
                                   Utility.GetFileExtension(searchPattern) == Utility.GetFileExtension(dstEntryPath))
                                {
                                    var dstFileInfo = new FileInfo(dstEntryPath);

                                    // An existing file is replaced when overwriting is requested
                                    // or when it is older than the zip entry. Otherwise it is left
                                    // untouched.
                                    if (!dstFileInfo.Exists || isOverWrite ||
                                        (DateTime.Compare(dstFileInfo.LastWriteTime, zipEntry.DateTime) < 0))
                                    {
                                        Utility.CreateDirectoryWithRetry(dstEntryDirPath);

                                        var dir = new DirectoryInfo(dstEntryDirPath);
                                        dir.Attributes = dir.Attributes & ~FileAttributes.ReadOnly;

                                        using (var streamWrtr = Utility.CreateFileWithRetry(dstFileInfo))
                                        {
                                            var length = 2048;
                                            var buffer = new byte[2048];

                                            while (true)
                                            {
                                                // A return of zero or less marks the end of the
                                                // current entry, not of the archive.
                                                length = zipInStream.Read(buffer, 0, buffer.Length);

                                                if (length <= 0)
                                                {
                                                    break;
                                                }

                                                streamWrtr.Write(buffer, 0, length);
                                            }
                                        }

                                        // Timestamps are applied after the write stream is closed,
                                        // so closing it cannot overwrite them. Refresh picks up
                                        // the attributes of the newly written file.
                                        dstFileInfo.Refresh();
                                        dstFileInfo.Attributes = dstFileInfo.Attributes & ~FileAttributes.ReadOnly;
                                        dstFileInfo.CreationTime = zipEntry.DateTime;
                                        dstFileInfo.LastWriteTime = zipEntry.DateTime;

                                        dstFileInfo.CreationTime = zipEntry.DateTime;
                                        dstFileInfo.LastWriteTime = zipEntry.DateTime;
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the given path resolves to a location within the given folder
        /// </summary>
        /// <param name="path">Path to check</param>
        /// <param name="folderFullPath">Full folder path ending with a directory separator</param>
        /// <returns>True if the path lies within the folder</returns>
        private static bool IsPathInsideFolder(string path, string folderFullPath)
        {
            // Case is ignored to match Windows path comparison. folderFullPath must end with a
            // separator, as built in ExtractZipFile.
            return Path.GetFullPath(path).StartsWith(folderFullPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Retrieve the source zip archived directory path
        /// </summary>
        /// <param name="fileStreamRdr">Source zip file stream</param>
        /// <returns> Source zip parent directory path</returns>
        private static string GetSourceZipDirectoryPath(FileStream fileStreamRdr)
        {
            // Returns the directory of the rooted entry with the fewest path segments, ending with
            // a separator. For example, "C:\data\a.txt" and "C:\data\sub\b.txt" give "C:\data\".
            // Returns empty when no entry name is rooted.
            var srcZipDirPath = string.Empty;
            var entryPaths = new List<string>();
            // This reads the stream to its end. Callers must rewind it before reading the entries
            // again.
            var zipInStream = new ZipInputStream(fileStreamRdr);
            ZipEntry zipEntry;

            while ((zipEntry = zipInStream.GetNextEntry()) != null)
            {
                if (!string.IsNullOrEmpty(Utility.GetFileName(zipEntry.Name)))
                {
                    if (Path.IsPathRooted(zipEntry.Name))
                    {
                        entryPaths.Add(zipEntry.Name);
                    }
                }
            }
            if (entryPaths.Count != 0)
            {
                // OrderBy is stable, so among entries of equal depth the first one in archive
                // order wins.
                var entryPathsByDepth = entryPaths.OrderBy(zipPath => zipPath.Split(new char[] { Path.DirectorySeparatorChar }).Length).ToList();
                srcZipDirPath = Utility.GetDirectoryPath(entryPathsByDepth[0]) + Path.DirectorySeparatorChar;
            }
            return srcZipDirPath;
        }

        /// <summary>
        /// API to get the relative Path of the Zip Entry
        /// </summary>
        /// <param name="zipEntryName">Zip Entry Name</param>
        /// <param name="srcZipDirPath">Source Zip parent directory path</param>
        /// <returns>relative Zip Entry path</returns>
        private static string GetRelativeZipEntryPath(string zipEntryName, string srcZipDirPath)
        {
            // Zip entry names may use "/" as a separator.
            Log.Detailed.Require(!string.IsNullOrEmpty(zipEntryName));
            var relativeZipEntryPath = string.Empty;
            if (!string.IsNullOrEmpty(Utility.GetFileName(zipEntryName)))
            {
                // Relative names only have "/" turned into the platform separator. Rooted names
                // lose the common root found by GetSourceZipDirectoryPath.
                if (!Path.IsPathRooted(zipEntryName))
                {
                    String forwardSlashRegex = "/";
                    String dosDirectorySeparator = Path.DirectorySeparatorChar.ToString();
                    Regex rgx = new Regex(forwardSlashRegex);
                    if (rgx.IsMatch(zipEntryName))
                    {
                        relativeZipEntryPath = rgx.Replace(zipEntryName, dosDirectorySeparator);
                    }
                    else
                    {
                        relativeZipEntryPath = zipEntryName;
                    }
                }
                else
                {
                    // With srcZipDirPath "C:\data\", "C:\data\sub\b.txt" becomes "sub\b.txt".
                    relativeZipEntryPath = zipEntryName.Replace(srcZipDirPath, string.Empty);
                }
            }
            return relativeZipEntryPath;
        }


        /// <summary>
        /// Extracts a package whose extension is not ".zip" by setting the custom-extension flag
        /// for the duration of the call. Failures are logged and rethrown, so callers do not go on as
        /// if the package was extracted. A missing package file is skipped by ExtractZipFile without
        /// an exception.
        /// </summary>
        public static void ExtractCustomExntPackage(string srcZipFilePath,
            string searchPattern = "*.*",
            SearchOption searchOption = SearchOption.AllDirectories,
            bool isCreateZipFolder = true,
            bool isOverWrite = true,
            string dstFolderPath = "")
        {
            var extension = Path.GetExtension(srcZipFilePath);
            Log.Detailed.Require(!string.IsNullOrEmpty(extension));
            // The flag is static, so it affects any ExtractZipFile call made while this method
            // runs.
            customExtensionFlag = true;
            try
            {
                ExtractZipFile(srcZipFilePath, searchPattern, SearchOption.AllDirectories, isCreateZipFolder, isOverWrite, dstFolderPath);
                Log.Detailed.LogInformation("Package at {0} is extracted successfuly to the location {1}.", srcZipFilePath, dstFolderPath);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Package at {0} is failed to  extract to the location {1}. {2}", srcZipFilePath, dstFolderPath, ex.Message);
                throw;
            }
            finally
            {
                customExtensionFlag = false;
            }
        }
    }
}
