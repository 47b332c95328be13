using DRAVEVIO.TELRINIA.GAC.Utilities.Log;
using DRAVEVIO.TELRINIA.GAC.Utilities.Retry;
using DRAVEVIO.TELRINIA.GAC.Utilities.Settings;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;
using System.Security.Principal;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO
{
    /// <summary>
    /// Static helpers that wrap file and directory operations in RetryHelper.DoWithRetry so that
    /// transient failures such as locked files are retried.
    /// </summary>
    public class FileSystemUtil
    {
        #region Public methods

        /// <summary>
        /// Returns true when the directory is gone afterwards, including when it never existed, so
        /// a false result is the only sign of failure.
        /// </summary>
        public static bool DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                //Delete all files and sub folders.
                var dirInfo = new DirectoryInfo(path);

                // Each child is emptied before the root because DirectoryInfo.Delete without the
                // recursive flag fails on a non-empty directory.
                foreach (var info in dirInfo.EnumerateFileSystemInfos())
                {
                    //If the file is readonly, then changes the attributes.
                    DeleteWithRetry(info);
                }

                // Passes false as the second argument, unlike the copy, move and read helpers
                // which pass true.
                RetryHelper.DoWithRetry(() =>
                {
                    dirInfo.Delete(); // Finally delete the empty root directory.
                }, false);
            }
            // Success is judged by the file system state, not by whether the retried delete threw.
            return !Directory.Exists(path);
        }

        /// <summary>
        /// Returns true when the file does not exist afterwards, so a missing file also counts as
        /// success.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                var info = new FileInfo(path);
                DeleteWithRetry(info);
            }
            return !File.Exists(path);
        }

        /// <summary>
        /// Files have their attributes reset first because deleting a read-only file throws
        /// UnauthorizedAccessException.
        /// </summary>
        public static void DeleteWithRetry(FileSystemInfo info)
        {
            RetryHelper.DoWithRetry(() =>
            {
                if (info is FileInfo)
                {
                        info.Attributes = FileAttributes.Normal;
                        info.Delete();
                }
                else if (info is DirectoryInfo)
                {
                    // Subdirectories recurse through DeleteDirectory, so each level gets its own
                    // retried delete of its contents and root.
                    DeleteDirectory(info.FullName);
                }
            }, false);
        }
        public static void CopyWithRetry(string file, string destFile)
        {
            CopyWithRetry(file, destFile, false);
        }
        public static void CopyWithRetry(string file, string destFile, Boolean overwrite)
        {
            // The whole copy is retried, so with overwrite false a retry after a partial copy
            // meets an existing destination and throws IOException.
            RetryHelper.DoWithRetry(() => File.Copy(file, destFile, overwrite), true);
        }

        /// <summary>
        /// Rename a file
        /// </summary>
        /// <param name="oldPath"></param>
        /// <param name="newPath"></param>
        public static void MoveFile(string oldPath, string newPath)
        {
            // Any failure, including the one surfacing after the retries, is rethrown as
            // FileException with both paths in the message.
            try
            {
                RetryHelper.DoWithRetry(() =>
                {
                    FileInfo fileInfo = new FileInfo(oldPath);
                    fileInfo.MoveTo(newPath);
                }, true);
            }
            catch (Exception ex)
            {
                throw new FileException(string.Format(Resources.ERROR_RenameFileFailed, oldPath, newPath), ex);
            }
        }

        /// <summary>
        /// Moves file to directory (keep the filename)
        /// </summary>
        /// <param name="oldFilePath">file path</param>
        /// <param name="newDirectoryPath">directory path</param>
        public static void MoveFileToDirectory(string oldFilePath, string newDirectoryPath)
        {
            // The directory is created outside the retry, so a failure there is not retried but
            // still becomes a FileException.
            try
            {
                // Create the directory if it doesn't exist
			    if (!Directory.Exists(newDirectoryPath))
                {
                    Directory.CreateDirectory(newDirectoryPath);
                }

                // Get the filename from the old path
                string fileName = Path.GetFileName(oldFilePath);

                // Combine the new directory path with the old filename to get the complete new path
                string newFileFullPath = Path.Combine(newDirectoryPath, fileName);

                // Move the file to the complete new path
                RetryHelper.DoWithRetry(() =>
                {
                    FileInfo fileInfo = new FileInfo(oldFilePath);
                    fileInfo.MoveTo(newFileFullPath);
                }, true);
            }
            catch (Exception ex)
            {
                // The message is built with the target directory rather than the full target file
                // path.
                throw new FileException(string.Format(Resources.ERROR_RenameFileFailed, oldFilePath, newDirectoryPath), ex);
            }
        }


        /// <summary>
        /// Removes the readonly attribute from a file.
        /// </summary>
        /// <param name="path">File path</param>
        public static void RemoveReadOnlyAttribute(string path)
        {
            var attributes = File.GetAttributes(path);
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // Setting Normal clears every other attribute too, such as Hidden or Archive, not
                // only ReadOnly.
                File.SetAttributes(path, FileAttributes.Normal);
            }
        }

        /// <summary>
        /// Copy a file to another destination. The destination file should be not existing
        /// </summary>
        /// <param name="source">Source file</param>
        /// <param name="destination">Destination file</param>
        public static void Copy(string source, string destination)
        {
            Copy(source, destination, false);
        }

        /// <summary>
        /// Copy a file to another destination with override destination file if existing
        /// </summary>
        /// <param name="source">Source file</param>
        /// <param name="destination">Destination file</param>
        /// <param name="overwrite">False: if the destination file exist, don't override it, true: override it</param>
        public static void Copy(string source, string destination, bool overwrite)
        {
            RetryHelper.DoWithRetry(() => File.Copy(source, destination, overwrite), true);
        }

        /// <summary>
        /// Deletes a file or a directory. This method uses recursion if path is a directory.
        /// </summary>
        /// <param name="path">File/directory full path</param>
        public static void Delete(string path)
        {
            if (Directory.Exists(path))
            {
                DeleteWithRetry(new DirectoryInfo(path));
            }
            else if (File.Exists(path))
            {
                DeleteWithRetry(new FileInfo(path));
            }
        }

        /// <summary>
        /// Returns null when the file does not exist; the bytes are decoded as UTF-8 whatever the
        /// file's real encoding.
        /// </summary>
        public static string Read(string path)
        {
            return RetryHelper.DoWithRetry(() =>
            {
                if (File.Exists(path))
                {
                    // The file is opened for reading only and shared with other readers and
                    // writers, so read-only or already open files can still be read.
                    using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        var content = new byte[fs.Length];
                        // A single Read call with a length cast to int assumes files below 2 GB.
                        fs.Read(content, 0, (int)fs.Length);
                        fs.Close();
                        return Encoding.UTF8.GetString(content);
                    }
                }
                return null;
            }, true);
        }

        /// <summary>
        /// Writes binary
        /// </summary>
        /// <param name="path">path to write to</param>
        /// <param name="content">content to be written</param>
        public static void WriteBinary(string path, byte[] content)
        {
            // The parent folder is created first so FileMode.Create does not fail with
            // DirectoryNotFoundException; FileMode.Create truncates an existing file.
            RetryHelper.DoWithRetry(() =>
            {
                // For a bare file name with no folder part, GetDirectoryName returns an empty
                // string.
                string directory = Path.GetDirectoryName(path);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                using (FileStream fs = File.Open(path, FileMode.Create))
                {
                    fs.Write(content, 0, content.Length);
                    fs.Close();
                }
            }, true);
        }

        /// <summary>
        /// Reads the binary content of a file
        /// </summary>
        /// <param name="path">file path</param>
        /// <returns>binary content of the file</returns>
        public static byte[] ReadBinary(string path)
        {
            // Returns null when the file does not exist, so callers must tell a missing file apart
            // from empty content.
            return RetryHelper.DoWithRetry(() =>
            {
                if (File.Exists(path))
                {
                    using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        var content = new byte[fs.Length];
                        fs.Read(content, 0, (int)fs.Length);
                        fs.Close();
                        return content;
                    }
                }
                return null;
            }, true);
        }

        /// <summary>
        /// Writes the content of a string to a file 
        /// </summary>
        /// <param name="path">file path</param>
        /// <param name="contentString">string to be written to the file</param>
        /// <param name="mode">accepts FileMode.Open to supersede file content</param>
        public static void Write(string path, string contentString, FileMode mode)
        {
            // FileMode.Open is opened as FileMode.Truncate so the old content is fully superseded;
            // other modes are passed straight to File.Open.
            RetryHelper.DoWithRetry(() =>
            {
                byte[] content = Encoding.UTF8.GetBytes(contentString);

                using (FileStream fs = File.Open(path, mode == FileMode.Open ? FileMode.Truncate : mode))
                {
                    fs.Write(content, 0, content.Length);
                    fs.Close();
                }
            }, true);
        }

        /// <summary>
        /// Compare binary content of two files
        /// </summary>
        /// <param name="path1">first file path</param>
        /// <param name="path2">second file path</param>
        /// <returns></returns>
        public static bool AreFileEqual(string path1, string path2)
        {
            // The length check runs first so the hashing is skipped for files of different sizes;
            // a missing file yields false rather than an exception.
            return RetryHelper.DoWithRetry(() =>
                {
                    var fileInfo1 = new FileInfo(path1);
                    var fileInfo2 = new FileInfo(path2);

                    if (fileInfo1.Exists && fileInfo2.Exists && fileInfo1.Length == fileInfo2.Length)
                    {
                        MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();

                        using (FileStream stream1 = File.OpenRead(fileInfo1.FullName))
                        using (FileStream stream2 = File.OpenRead(fileInfo2.FullName))
                        {
                            // Equal MD5 hashes count as equal content, so the files are never
                            // compared byte by byte.
                            if (md5Provider.ComputeHash(stream1).SequenceEqual(md5Provider.ComputeHash(stream2)))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }, true);
        }

        /// <summary>
        /// Gets the MD5 value of a file
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static byte[] GetFileHash(string path)
        {
            // Returns a 16-byte MD5 digest, or null when the file is missing.
            return RetryHelper.DoWithRetry(() =>
                {
                    var fileInfo = new FileInfo(path);

                    if (fileInfo.Exists)
                    {
                        MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();

                        using (FileStream stream = File.OpenRead(fileInfo.FullName))
                        {
                            return md5Provider.ComputeHash(stream);
                        }
                    }
                    return null;
                }, true);
        }

        /// <summary>
        /// Gets the MD5 value of a file as string
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetFileHashString(string path)
        {
            byte[] hash = GetFileHash(path);
            if (hash != null)
            {
                // Formats the hash as hex pairs joined by dashes, such as 16 bytes giving 47
                // characters; a missing file gives an empty string.
                return BitConverter.ToString(hash);
            }
            return string.Empty;
        }

        /// <summary>
        /// This methods returns only the file name without extension
        /// Example: c:\\temp\test.dwg => test
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <returns></returns>
        public static string GetFileNameWithoutExtension(string fileFullPath)
        {
            GacUtilities.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetFileNameWithoutExtension(fileFullPath);
        }

        /// <summary>
        /// Create Directory with retry support
        /// </summary>
        /// <param name="directoryPath"></param>
        public static DirectoryInfo CreateDirectoryWithRetry(string directoryPath)
        {
            DirectoryInfo retVal = null;

            // The assignment inside the lambda carries the result out; it stays null only if every
            // attempt failed without throwing.
            RetryHelper.DoWithRetry(() => retVal = Directory.CreateDirectory(directoryPath), true);

            return retVal;
        }

        /// <summary>
        /// Open a file for reading with retry support
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static FileStream OpenFileForReadWithRetry(string filePath)
        {
            FileStream stream = null;

            // The caller owns the returned stream and must dispose it.
            RetryHelper.DoWithRetry(() => stream = File.OpenRead(filePath), true);

            return stream;
        }

        /// <summary>
        /// Gets the application start executable full path
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationFullPath()
        {
            return Application.ExecutablePath;
        }

        /// <summary>
        /// Copies the source directory with its contents to the destination directory.
        /// </summary>
        /// <param name="sourceDir">The directory to be copied (with its contents).</param>
        /// <param name="targetDir">The destination directory.</param>
        public static void CopyDirectory(string sourceDir, string targetDir)
        {
            if (string.IsNullOrEmpty(sourceDir) || string.IsNullOrEmpty(targetDir))
            {
                // The string is passed as the parameter name argument, not as the message.
                throw new ArgumentNullException("Invalid source or target directory");
            }

            // Directory.CreateDirectory also checks for the existence first.
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }

            var source = new DirectoryInfo(sourceDir);

            //Check that the source directory exists.
            if (!source.Exists)
            {
                // The target is created before the source is checked, so a missing source still
                // leaves an empty target directory behind.
                throw new DirectoryNotFoundException("Source directory not found: " + sourceDir);
            }

            //Copy files.
            foreach (var file in source.GetFiles())
            {
                // Existing target files are always overwritten, and no retry is used here.
                file.CopyTo(Path.Combine(targetDir, file.Name), true);
            }
           
            //Copy directories by recursive calls to this method.
            foreach (var dir in source.GetDirectories())
            {
                CopyDirectory(dir.FullName, Path.Combine(targetDir, dir.Name));
            }
        }

        /// <summary>
        /// This method opens the specified file in its associated app.
        /// </summary>
        /// <param name="filePath"></param>
        public static void OpenFileWithDefaultApp(string filePath)
        {
            // A missing file does nothing; no message box is shown.
            if (File.Exists(filePath) == true)
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo()
                {
                    FileName = filePath,
                    UseShellExecute = true,
                    RedirectStandardOutput = false,
                    CreateNoWindow = true,
                    Arguments = string.Empty
                };

                try
                {
                    Process.Start(processStartInfo);
                }
                catch (Exception)
                {
                    // On failure the folder holding the file is opened instead, and a warning box
                    // appears only if that also fails.
                    GacUtilities.LogErrorWithoutException($"Unable to start process with file path '{filePath}'.");

                    // try with directory path
                    processStartInfo.FileName = Path.GetDirectoryName(filePath);
                    try
                    {
                        Process.Start(processStartInfo);
                    }
                    catch (Exception)
                    {
                        GacUtilities.LogErrorWithoutException($"Unable to start process with directory path '{Path.GetDirectoryName(filePath)}'.");

                        MessageBox.Show(Resources.MSG_FileOpenImpossible, Resources.MSG_FileOpenImpossibleCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        #endregion Public Methods
    }
}
