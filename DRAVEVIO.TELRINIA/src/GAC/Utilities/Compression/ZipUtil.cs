/*
 * Builds zip archives from a directory tree or a list of files into a caller-supplied stream, and
 * extracts archives, or one named entry, back to disk. The public zip overloads wrap the stream in
 * a level 9 ZipOutputStream and finish it in every case, while the private versions write each
 * file as an entry named relative to a base folder, log failures and throw one FileException
 * listing every failed file at the end. UnzipDir strips a shared absolute root from entry names,
 * refuses entries resolving outside the target folder, writes files with retries and then restores
 * each file's timestamp.
 */
using _3S.CoDeSys.Compression.Zip;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;
using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Compression
{
    public class ZipUtil
    {
        public static readonly int BUFFERSIZE = 65536;


        /// <summary>
        /// An empty exclusion list means every file under the directory is archived.
        /// </summary>
        public static void ZipDir(string directory, Stream archiveStream)
        {
            ZipDir(directory, archiveStream, new string[0]);
        }

        public static void ZipDir(string directory, Stream archiveStream, string[] exclusionFilter)
        {
            ZipOutputStream zipStream = new ZipOutputStream(archiveStream);
            zipStream.SetLevel(9);

            try
            {
                ZipDir(directory, zipStream, exclusionFilter);
            }
            finally
            {
                // Runs in finally so the archive is finished even when an entry failed and the
                // FileException is on its way out; zipStream is finished and flushed but not
                // disposed here.
                zipStream.Finish();
                zipStream.Flush();
            }
        }

        public static void ZipFiles(FileInfo[] files, string baseDir, Stream archiveStream)
        {
            ZipFiles(files, baseDir, archiveStream, new string[0]);
        }

        public static void ZipFiles(FileInfo[] files, string baseDir, Stream archiveStream, string[] exclusionFilter)
        {
            var zipStream = new ZipOutputStream(archiveStream);
            zipStream.SetLevel(9);
            try
            {
                ZipFiles(files, baseDir, zipStream, exclusionFilter);
            }
            finally
            {
                zipStream.Finish();
                zipStream.Flush();
            }
        }

        /// <param name="directory">The directory where pcs create files are being searched for and saved to.</param>
        /// <param name="archiveContent">The byte array containing the pcs archive.</param>
        /// <param name="identification">The name of the pcs archive for which the exception is thrown.</param>
        public static void UnzipDir(string directory, byte[] archiveContent, string identification)
        {
            // A null entry name extracts every entry.
            UnzipDir(directory, archiveContent, identification, null);
        }

        public static void UnzipDir(string directory, byte[] archiveContent, string identification, string entryName)
        {
            using (var stream = new MemoryStream(archiveContent))
            {
                UnzipDir(directory, stream, identification, entryName);
            }
        }

        /// <summary>
        /// Scans entries in order and returns the bytes of the first whose name matches entryName
        /// ignoring case, or null when none does; the archive is closed in every case, and any
        /// exception, from opening onward, is rethrown as a FileException naming the zip file.
        /// </summary>
        public static byte[] ExtractEntry(string zipFileName, string entryName)
        {
            try
            {
                var file = new ZipFile(zipFileName);
                try
                {
                    foreach (ZipEntry entry in file)
                    {
                        if (entryName.ToLowerInvariant() == entry.Name.ToLowerInvariant())
                        {
                            using (var br = new BinaryReader(file.GetInputStream(entry)))
                            {
                                return br.ReadBytes((int) entry.Size);
                            }
                        }
                    }
                }
                finally
                {
                    file.Close();
                }
            }
            catch (Exception e)
            {
                throw new FileException(string.Format(Resources.ERROR_ZipExtractFailed, zipFileName),e);
            }

            return null;
        }


        /// <summary>
        /// Each file found recursively is stored under its path relative to the directory, e.g.
        /// directory C:\proj and file C:\proj\sub\a.txt give entry sub\a.txt, with its last write
        /// time as the entry time.
        /// </summary>
        private static void ZipDir(string directory, ZipOutputStream zipStream, string[] exclusionFilter)
        {
            var dirInfo = new DirectoryInfo(directory);
            var files = dirInfo.GetFiles("*.*", SearchOption.AllDirectories);
            // A failing file does not stop the loop: its name and exception are collected, the
            // remaining files are still written, and only afterwards one FileException reports
            // them all with the last exception as inner.
            var exceptions=new Dictionary<string, Exception>();
            Exception lastException = null;
            foreach (FileInfo fi in files)
            {
                if (IsExcluded(fi.Name, exclusionFilter))
                {
                    continue;
                }
                try
                {
                    var fullName = fi.FullName;
                    var entryName = MakeValidEntryName(fullName.Replace(Path.GetFullPath(dirInfo.FullName) + "\\", ""));
                    var newEntry = new ZipEntry(entryName);
                    newEntry.DateTime = fi.LastWriteTime;

                    zipStream.PutNextEntry(newEntry);
                    
                    var buffer = File.ReadAllBytes(fullName);
                    zipStream.Write(buffer, 0, buffer.Length);
                }
                catch (Exception e)
                {
                    Log.GacUtilities.LogError(e);
                    exceptions.Add(fi.Name,e);
                    lastException = e;
                }
            }
            if (lastException != null)
            {
                string failedEntries = string.Join(", ", exceptions.Keys);
                throw new FileException(
                    string.Format(Resources.ERROR_CreateZip, failedEntries, directory),lastException, exceptions);
            }
        }

        /// <summary>
        /// Works like the private ZipDir, but entry names are made relative to baseDir exactly as
        /// passed, without resolving it to a full path; a file outside baseDir keeps its whole path
        /// as entry name.
        /// </summary>
        private static void ZipFiles(FileInfo[] files, string baseDir, ZipOutputStream zipStream, string[] exclusionFilter)
        {
            var exceptions = new Dictionary<string, Exception>();
            Exception lastException = null;
            foreach (FileInfo fi in files)
            {
                if (IsExcluded(fi.Name, exclusionFilter))
                {
                    continue;
                }
                try
                {
                    var fullName = fi.FullName;
                    var entryName = MakeValidEntryName(fullName.Replace(baseDir + "\\", ""));
                    var newEntry = new ZipEntry(entryName);
                    newEntry.DateTime = fi.LastWriteTime;

                    zipStream.PutNextEntry(newEntry);

                    var buffer = File.ReadAllBytes(fullName);
                    zipStream.Write(buffer, 0, buffer.Length);
                }
                catch (Exception e)
                {
                    Log.GacUtilities.LogError(e);
                    exceptions.Add(fi.Name, e);
                    lastException = e;
                }
            }
            if (lastException != null)
            {
                string failedEntries = string.Join(", ", exceptions.Keys);
                throw new FileException(
                    string.Format(Resources.ERROR_CreateZip, failedEntries, baseDir), lastException, exceptions);
            }
        }

        /// <summary>
        /// True when the file name ends with any filter, ignoring case, so .bak excludes Plan.BAK;
        /// an empty filter list excludes nothing.
        /// </summary>
        private static bool IsExcluded(string fileName, IEnumerable<string> exclusionFilter)
        {
            foreach (var filter in exclusionFilter)
            {
                if (fileName.EndsWith(filter, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Entry timestamps are collected per written file in lastAccess and applied only after all
        /// entries are extracted; a FileException raised inside is wrapped with identification,
        /// other exceptions pass through unchanged.
        /// </summary>
        private static void UnzipDir(string directory, Stream archiveStream, 
            string identification, string specificEntryName)
        {
            Dictionary<string, DateTime> lastAccess = new Dictionary<string, DateTime>();

            try
            {
                var zipFile = new ZipFile(archiveStream);

                string commonPath = GetCommonPathRoot(zipFile);
                // Resolved to a full path with one trailing separator, so the containment test
                // below rejects a sibling such as C:\out2 when the target is C:\out; an empty
                // directory means the current folder.
                string fullDirectory = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory)
                    .TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

                foreach (ZipEntry zipEntry in zipFile)
                {
                    string name = zipEntry.Name;
                    // When all entries share an absolute root, that root and the separator after
                    // it are cut off, so C:\a\b\x.txt with common root C:\a\b becomes x.txt.
                    if (!string.IsNullOrEmpty(commonPath))
                    {
                        name = zipEntry.Name.Substring(commonPath.Length + 1);
                    }
                    // specificEntryName is matched against the stripped name, ignoring case.
                    if ((specificEntryName == null) || specificEntryName.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        string stFile = Path.Combine(directory, name);
                        string stPath = Path.GetDirectoryName(stFile);

                        // Zip Slip Vulnerability Checker - Reference - https://support.snyk.io/hc/en-us/articles/360037965498
                        if (!Path.GetFullPath(stFile).StartsWith(fullDirectory, StringComparison.OrdinalIgnoreCase))
                        {
                            Log.GacUtilities.LogErrorWithoutException("Extracting file entry is outside of the target dir: "+ stFile);
                            throw new Exception(Resources.ERROR_Zipslip_ExtractionException + ": " + stFile);
                        }

                        // For a folder entry such as sub/, the directory part of the combined path
                        // is the folder itself, so folder entries get created here and nothing
                        // else is written for them.
                        Retry.RetryHelper.DoWithRetry(() =>
                        {
                            // Create destination directory if necessary
                            if (!Directory.Exists(stPath))
                                Directory.CreateDirectory(stPath);
                        });
                        if (!zipEntry.IsDirectory)
                        {
                            // Extract the file
                            var entryToExtract = zipEntry;

                            Retry.RetryHelper.DoWithRetry(() =>
                            {
                                // the "using" will close the stream even if an exception occurs
                                using (var streamWriter = new FileStream(stFile, FileMode.Create))
                                {
                                    try
                                    {
                                        // If reading or writing fails, the half-written file is
                                        // deleted before the exception is rethrown out of this
                                        // attempt.
                                        BinaryReader br = new BinaryReader(zipFile.GetInputStream(entryToExtract));
                                        lastAccess.Add(streamWriter.Name, entryToExtract.DateTime);

                                        streamWriter.Write(br.ReadBytes((int)entryToExtract.Size), 0, (int)entryToExtract.Size);
                                        streamWriter.Close();
                                    }
                                    catch (Exception)
                                    {
                                        Retry.RetryHelper.DoWithRetry(() =>
                                        {
                                            if (File.Exists(stFile))
                                            {
                                                File.Delete(stFile);
                                            }
                                        }, false);
                                        throw;
                                    }
                                }
                            });
                        }
                    }
                }
                foreach(var keyValuePair in lastAccess)
                {
                    var entry = keyValuePair;
                    Retry.RetryHelper.DoWithRetry(() =>
                    {
                        FileInfo fileInfo = new FileInfo(entry.Key);
                        fileInfo.LastWriteTime = entry.Value;
                    }, false);
                }
            }
            catch (FileException e)
            {
                throw new FileException(string.Format(Resources.ERROR_ZipExtractFailed, identification),e);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static string MakeValidEntryName(string stEntryName)
        {
            // Round-trips through ASCII, which turns each non-ASCII character into ?, then
            // replaces every ? with _, so Übersicht.txt becomes _bersicht.txt.
            return Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(stEntryName)).Replace('?', '_');
        }

        /// <summary>
        /// Returns null unless every entry name is rooted, in which case it returns the longest
        /// segment prefix shared by all of them.
        /// </summary>
        private static string GetCommonPathRoot(ZipFile zipFile)
        {
            if (IsInflatedWithAbsolutePathNames(zipFile))
            {
                var paths = new List<string>();
                foreach (ZipEntry entry in zipFile)
                {
                    paths.Add(entry.Name);
                }

                return FindCommonPath("\\", paths);
            }

            return null;
        }

        /// <summary>
        /// True only when at least two entry names are rooted and that count equals zipFile.Size; a
        /// single rooted entry or a mix with relative names gives false, so names are then used
        /// unchanged.
        /// </summary>
        private static bool IsInflatedWithAbsolutePathNames(ZipFile zipFile)
        {
            int nbEntries = 0;
            var isInflatedWithAbsolutePathNames = false; 
            foreach (var entry in zipFile)
            {
                if (Path.IsPathRooted(((ZipEntry)entry).Name))
                {
                    nbEntries++;
				}
            }
            if (nbEntries >= 2 && nbEntries == zipFile.Size)
            {
                isInflatedWithAbsolutePathNames = true;
            }
            return isInflatedWithAbsolutePathNames;
        }

        /// <summary>
        /// Walks the segments of the first longest path and keeps extending the prefix while every
        /// path still starts with it; for C:\a\b\x.txt and C:\a\b\y\z.txt this yields C:, then
        /// C:\a, then C:\a\b, and stops at y.
        /// </summary>
        private static string FindCommonPath(string separator, List<string> paths)
        {
            string commonPath = string.Empty;
            var separatedPaths = paths.First(x => x.Length == paths.Max(y => y.Length)).Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries).ToList().AsEnumerable();

            foreach (string pathSegment in separatedPaths)
            {
                if (commonPath.Length == 0 && paths.All(x => x.StartsWith(pathSegment)))
                {
                    commonPath = pathSegment;
                }
                else if (paths.All(x => x.StartsWith(commonPath + separator + pathSegment)))
                {
                    commonPath += separator + pathSegment;
                }
                else
                {
                    break;
                }
            }

            return commonPath;
        }
    }
}
