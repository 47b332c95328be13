/*
 * Zips a single file or a folder's matching files into one archive and extracts an archive back to
 * disk, with options for filtering, overwriting and deleting sources. CreateZipFile names entries
 * relative to the source folder and clears read-only flags on the output. ExtractZipFile first
 * scans the archive once to find the shortest rooted entry folder, then reads it again, mapping
 * each entry to a relative path through the two private helpers and skipping folder entries,
 * entries that would land outside the destination and entries failing the folder or extension
 * filters.
 */
using _3S.CoDeSys.Compression.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Compression
{
    [Obsolete("Use ZipUtil instead.")]
    public static class ZipHelper
    {
        public static void CreateZipFile(
            string srcPath, 
            string searchPattern = "*.*",
            SearchOption searchOption = SearchOption.AllDirectories,
            bool isDeleteFilesAfterZip = false,
            string dstZipFolderPath = "",
            string zipFileNameWithoutExt = "")
        {
            if (!Directory.Exists(srcPath) && !File.Exists(srcPath)) return; //return if srcPath is neither a folder path nor a file path

            searchPattern = string.IsNullOrEmpty(searchPattern) ? "*.*" : searchPattern;
            dstZipFolderPath = string.IsNullOrEmpty(dstZipFolderPath) ? Path.GetDirectoryName(srcPath) : dstZipFolderPath;
            zipFileNameWithoutExt = string.IsNullOrEmpty(zipFileNameWithoutExt) ?
                                    Directory.Exists(srcPath) ?
                                    new DirectoryInfo(srcPath).Name :
                                    File.Exists(srcPath) ?
                                    Path.GetFileNameWithoutExtension(srcPath) :
                                    zipFileNameWithoutExt :
                                    zipFileNameWithoutExt;
            string zipFilePath = Path.Combine(dstZipFolderPath, $"{zipFileNameWithoutExt}.zip");

            //Create necessary directories if they don't exist
            Directory.CreateDirectory(dstZipFolderPath);
            var dstZipDirInfo = new DirectoryInfo(dstZipFolderPath);
            dstZipDirInfo.Attributes &= ~FileAttributes.ReadOnly;

            FileInfo zipFileInfo = new FileInfo(zipFilePath);
            using (var zipStream = new ZipOutputStream(zipFileInfo.Create()))
            {
                zipStream.SetLevel(/*Compression Level = */ 5);
                bool isSrcFile = File.Exists(srcPath);
                // The source folder plus a trailing separator is cut from each file path to form
                // the entry name; for folder C:\data, C:\data\sub\a.txt becomes entry sub\a.txt,
                // and a single source file becomes just its file name.
                string srcFolderPath = $"{(isSrcFile ? Path.GetDirectoryName(srcPath) : srcPath)}{Path.DirectorySeparatorChar.ToString()}";
                // searchPattern and searchOption apply only when srcPath is a folder; a single
                // file is zipped regardless of them.
                foreach (var filePath in isSrcFile ? new[] { srcPath } : Directory.GetFiles(srcPath, searchPattern, searchOption))
                {
                    using (FileStream fs = File.OpenRead(filePath))
                    {
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);

                        ZipEntry entry = new ZipEntry(filePath.Replace(srcFolderPath, String.Empty));
                        zipStream.PutNextEntry(entry);
                        zipStream.Write(buffer, 0, buffer.Length);
                    }
                    // Files are deleted one by one right after their entry is written, and only
                    // files; emptied subfolders stay.
                    if (isDeleteFilesAfterZip && File.Exists(filePath))
                        File.Delete(filePath);
                }
            }
            // Refresh reloads the info after the stream has written the archive, so clearing
            // read-only works on the current attributes.
            zipFileInfo.Refresh();
            zipFileInfo.Attributes &= ~FileAttributes.ReadOnly;
        }

        public static void ExtractZipFile(
            string srcZipFilePath,
            string searchPattern = "*.*",
            SearchOption searchOption = SearchOption.AllDirectories,
            bool isCreateZipFolder = true,
            bool isOverWrite = true,
            string dstFolderPath = "")
        {
            // Anything other than an existing file with a .zip extension, compared
            // case-insensitively, returns without doing anything.
            if (!File.Exists(srcZipFilePath) || Path.GetExtension(srcZipFilePath).ToLower() != ".zip") return;

            searchPattern = !String.IsNullOrEmpty(searchPattern) ? searchPattern : "*.*";
            dstFolderPath = !String.IsNullOrEmpty(dstFolderPath) ?
                dstFolderPath : Path.GetDirectoryName(srcZipFilePath);
            // With the defaults, C:\in\pkg.zip is extracted into C:\in\pkg.
            if (isCreateZipFolder)
                dstFolderPath = Path.Combine(
                   dstFolderPath,
                   Path.GetFileNameWithoutExtension(srcZipFilePath));

            //Create Destination Folder if it doesn't exist
            Directory.CreateDirectory(dstFolderPath);
            string srcZipDirPath = GetSourceZipDirectoryPath(srcZipFilePath);
            // Normalized to a full path with exactly one trailing separator so the prefix test
            // below cannot accept a sibling such as C:\in\pkg2 for target C:\in\pkg.
            string fullDstFolderPath = Path.GetFullPath(string.IsNullOrEmpty(dstFolderPath) ? "." : dstFolderPath)
                .TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

            //Filestream to extract each file from the source zip
            using (FileStream srcFileStream = File.OpenRead(srcZipFilePath))
            {
                var zipStream = new ZipInputStream(srcFileStream);

                ZipEntry zipEntry;
                while (null != (zipEntry = zipStream.GetNextEntry()))
                {
                    //Zip aggregate creates directories with filenames too, so extracting only files
                    var relativeZipEntryPath = GetRelativeZipEntryPath(zipEntry.Name, srcZipDirPath);

                    // Names with no file part, such as folder entries ending in a separator, map
                    // to an empty path and are skipped.
                    if (String.IsNullOrEmpty(relativeZipEntryPath)) continue;

                    string extractedFilePath = Path.Combine(dstFolderPath, relativeZipEntryPath);
                    //Entries that would be extracted outside of the destination folder are not extracted
                    if (!Path.GetFullPath(extractedFilePath).StartsWith(fullDstFolderPath, StringComparison.OrdinalIgnoreCase))
                        continue;
                    string extractedFileDirPath = Path.GetDirectoryName(extractedFilePath);
                    // Without AllDirectories, only entries whose folder string equals
                    // dstFolderPath exactly, that is top-level files, are kept.
                    if (searchOption != SearchOption.AllDirectories
                        && extractedFileDirPath != dstFolderPath)
                        continue;
                    // The pattern is reduced to its extension: *.xml keeps only entries whose
                    // extension is exactly .xml, with case mattering, and any other wildcard part
                    // of the pattern is ignored.
                    if (searchPattern != "*.*"
                        && Path.GetExtension(searchPattern) != Path.GetExtension(extractedFilePath))
                        continue;

                    FileInfo extractedFileInfo = new FileInfo(extractedFilePath);
                    // An existing file is replaced when overwriting is allowed or when it is older
                    // than the entry's timestamp; otherwise it is left as is.
                    if (!extractedFileInfo.Exists
                        || isOverWrite
                        || DateTime.Compare(extractedFileInfo.LastWriteTime, zipEntry.DateTime) < 0)
                    {
                        Directory.CreateDirectory(extractedFileDirPath);
                        var extractedFileDirInfo = new DirectoryInfo(extractedFileDirPath);
                        extractedFileDirInfo.Attributes = extractedFileDirInfo.Attributes & ~FileAttributes.ReadOnly;

                        int size = 2048;
                        byte[] data = new byte[2048];
                        using (FileStream fs = File.Create(extractedFilePath))
                        {
                            // Read returns bytes of the current entry only and 0 at its end, which
                            // ends the copy.
                            while (true)
                            {
                                size = zipStream.Read(data, 0, data.Length);
                                if (size > 0) fs.Write(data, 0, size);
                                else break;
                            }
                        }
                        extractedFileInfo.Refresh();
                        extractedFileInfo.Attributes = extractedFileInfo.Attributes & ~FileAttributes.ReadOnly;
                    }
                }
            }
        }

        /// <summary>
        /// Among rooted entries that name a file, picks the one with the fewest path segments and
        /// returns its folder with a trailing separator, e.g. C:\agg\root\ from C:\agg\root\a.txt
        /// and C:\agg\root\sub\b.txt; returns an empty string when no entry is rooted.
        /// </summary>
        private static string GetSourceZipDirectoryPath(string srcZipFilePath)
        {
            //Aggregate part further creates zip file paths with its root name
            //so removing that part of the paths to extract the files relative to the zip dir
            string srcZipDirPath = string.Empty;
            List<string> zipFilePaths = new List<string>();
            using (FileStream srcFileStream = File.OpenRead(srcZipFilePath))
            {
                var zipStream = new ZipInputStream(srcFileStream);
                ZipEntry zipEntry;
                while (null != (zipEntry = zipStream.GetNextEntry()))
                {
                    if (!String.IsNullOrEmpty(Path.GetFileName(zipEntry.Name))
                        && Path.IsPathRooted(zipEntry.Name))
                        zipFilePaths.Add(zipEntry.Name);
                }
            }
            if (zipFilePaths.Count > 0)
            {
                //zipfile path with min root folder in its path will be the zip aggregate root path
                var minRootPath = zipFilePaths.OrderBy(zipPath => zipPath.Split(Path.DirectorySeparatorChar).Length).ToList()[0];
                srcZipDirPath = $"{Path.GetDirectoryName(minRootPath)}{ Path.DirectorySeparatorChar.ToString()}";
            }
            return srcZipDirPath;
        }

        /// <summary>
        /// Returns an empty string for names without a file part; rooted names lose every
        /// occurrence of the prefix found by GetSourceZipDirectoryPath, so C:\agg\root\sub\b.txt
        /// becomes sub\b.txt.
        /// </summary>
        private static string GetRelativeZipEntryPath(string zipEntryName, string srcZipDirPath)
        {
            string relativeZipEntryPath = string.Empty;
            if (!string.IsNullOrEmpty(Path.GetFileName(zipEntryName)))
            {
                if (!Path.IsPathRooted(zipEntryName))
                {
                    //Zip file entries create forward slash related paths
                    //which are not directly usable in windows
                    //So convert it to Windows/DOS format by replacing '/' with '\\'
                    string forwardSlashRegex = "/";
                    string dosDirectorySeparator = Path.DirectorySeparatorChar.ToString();
                    Regex reForwardSlashCharacter = new Regex(forwardSlashRegex);
                    relativeZipEntryPath = reForwardSlashCharacter.IsMatch(zipEntryName) ?
                                              reForwardSlashCharacter.Replace(zipEntryName, dosDirectorySeparator) :
                                              zipEntryName;
                }
                else relativeZipEntryPath = zipEntryName.Replace(srcZipDirPath, string.Empty);
            }
            return relativeZipEntryPath;
        }
    }

}
