/*
 * Static helpers for file and directory work: deleting, copying, moving, reading, writing, hashing
 * and comparing files, plus opening a file through the shell and checking paths. Most operations
 * run their body inside RetryHelper.DoWithRetry, passing false from the delete helpers and true
 * from the others. Because the existence checks and stream opening sit inside the delegate, they
 * are repeated on every attempt rather than done once up front. Deletion is recursive:
 * DeleteDirectory and DeleteWithRetry call each other. GetFileHashString builds on GetFileHash,
 * while AreFileEqual hashes on its own. Every method is static and works only on its arguments and
 * the file system, so no state is shared between calls.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO
{
    using DRAVEVIO.TELRINIA.GAC.Utilities.Retry;
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Security.Cryptography;
    using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;
    using System.Diagnostics;

    public class FileSystemUtil
    {
        /// <summary>
        /// Empties the directory first, because DirectoryInfo.Delete without the recursive flag
        /// fails on a non-empty directory. Each child goes through DeleteWithRetry, which clears
        /// file attributes and recurses back into this method for subdirectories.
        /// </summary>
        public static bool DeleteDirectory(string path)
        {
            if(System.IO.Directory.Exists(path))
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(path);

                foreach(FileSystemInfo info in di.EnumerateFileSystemInfos())
                {
                    DeleteWithRetry(info);
                }

                RetryHelper.DoWithRetry(() => di.Delete(), false);
            }
            // Rechecks after deleting so the result reports the outcome: true when the directory
            // is gone or never existed, false when it is still there.
            return !System.IO.Directory.Exists(path);
        }

        /// <summary>
        /// Returns true when the file is gone afterwards or was never there. File.Exists is false
        /// for a directory, so a directory path also returns true and is left as it is.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                DeleteWithRetry(new FileInfo(path));
            }
            
            return !File.Exists(path);
        }

        /// <summary>
        /// Dispatches on the runtime type: files are deleted directly, directories go through
        /// DeleteDirectory, and any other FileSystemInfo is ignored.
        /// </summary>
        public static void DeleteWithRetry(FileSystemInfo info)
        {
            RetryHelper.DoWithRetry(() =>
            {
                if(info is FileInfo)
                {
                    // Resetting to Normal clears ReadOnly, which would otherwise make
                    // FileInfo.Delete throw UnauthorizedAccessException.
                    info.Attributes = FileAttributes.Normal;
                    info.Delete();
                }
                else if (info is System.IO.DirectoryInfo)
                {
                    FileSystemUtil.DeleteDirectory(info.FullName);
                }
            }, false);
        }

        public static void CopyWithRetry(string file, string destFile)
        {
            // Defaults overwrite to false, so File.Copy throws IOException if destFile already
            // exists.
            CopyWithRetry(file, destFile, false);
        }

        public static void CopyWithRetry(string file, string destFile, bool overwrite)
        {
            RetryHelper.DoWithRetry(() =>
            {
                System.IO.File.Copy(file, destFile, overwrite);
            }, true);
        }

        public static void MoveFile(string oldPath, string newPath)
        {
            try
            {
                RetryHelper.DoWithRetry(() =>
                {
                    var fileInfo = new System.IO.FileInfo(oldPath);
                    fileInfo.MoveTo(newPath);
                }, true);
            }
            catch(Exception e)
            {
                // Any failure that leaves the retry helper, such as a missing source or an
                // existing target, is rethrown as FileException. The message is built from both
                // paths, and the original is kept as the inner exception.
                throw new FileException(
                    string.Format(
                        DRAVEVIO.TELRINIA.GAC.Utilities.Properties.Resources.ERROR_RenameFileFailed, oldPath, newPath), e);
            }
        }

        /// <summary>
        /// Moves the file into newDirectoryPath under its own file name, creating the directory and
        /// any missing parents first. For example, C:\in\a.txt with C:\out ends up as C:\out\a.txt.
        /// </summary>
        public static void MoveFileToDirectory(string oldFilePath, string newDirectoryPath)
        {
            try
            {
                if(!Directory.Exists(newDirectoryPath))
                {
                    Directory.CreateDirectory(newDirectoryPath);
                }

                string newFileFullPath = Path.Combine(newDirectoryPath, Path.GetFileName(oldFilePath));
                RetryHelper.DoWithRetry(() =>
                {                    
                    var fileInfo = new System.IO.FileInfo(oldFilePath);
                    fileInfo.MoveTo(newFileFullPath);
                }, true);
            }
            catch (Exception e)
            {
                // Directory creation sits inside the try as well, so its failures also arrive
                // here. The message names the target directory rather than the full new file path.
                throw new FileException(
                    string.Format(
                        DRAVEVIO.TELRINIA.GAC.Utilities.Properties.Resources.ERROR_RenameFileFailed, oldFilePath, newDirectoryPath), e);
            }
        }

        /// <summary>
        /// Setting Normal replaces every attribute, not only ReadOnly: a file marked ReadOnly and
        /// Hidden ends up as neither. Files without ReadOnly are left untouched.
        /// </summary>
        public static void RemoveReadOnlyAttribute(string path)
        {
            if ((File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                File.SetAttributes(path, FileAttributes.Normal);
            }
        }

        #region .net 4.0 specific improvements

        public static void Copy(string source, string destination)
        {
            Copy(source, destination, false);
        }
        
        /// <summary>
        /// Behaves the same as CopyWithRetry called with the same arguments, including the
        /// overwrite default of the two-argument overload.
        /// </summary>
        public static void Copy(string source, string destination, bool overwrite)
        {
            RetryHelper.DoWithRetry(() =>
            {
                System.IO.File.Copy(source, destination, overwrite);
            }, true);
        }

        /// <summary>
        /// The directory test runs first. A path that exists as neither a directory nor a file is
        /// silently ignored.
        /// </summary>
        public static void Delete(string path)
        {
            if (System.IO.Directory.Exists(path))
            {
                DeleteWithRetry(new DirectoryInfo(path));
            }
            else if (System.IO.File.Exists(path))
            {
                DeleteWithRetry(new FileInfo(path));
            }
        }

        /// <summary>
        /// Returns null for a missing file and otherwise the whole content decoded as UTF-8. The
        /// existence check sits inside the retried delegate, so each attempt checks again.
        /// </summary>
        public static string Read(string path)
        {
            return RetryHelper.DoWithRetry<string>(() =>
            {
                if (System.IO.File.Exists(path))
                {
                    // The file is opened for read only and shares read access with other processes.
                    using (FileStream stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        // The buffer is sized from the stream length at open time and filled with
                        // a single Read call.
                        Byte[] data = new byte[stream.Length];
                        stream.Read(data, 0, (int)stream.Length);
                        stream.Close();
                        return System.Text.Encoding.UTF8.GetString(data);
                    }
                }
                else
                {
                    return null;
                }
            }, true);
        }

        /// <summary>
        /// Same flow as Read but returns the raw bytes, or null when the file does not exist.
        /// </summary>
        public static byte[] ReadBinary(string path)
        {
            return RetryHelper.DoWithRetry<byte[]>(() =>
            {
                if (System.IO.File.Exists(path))
                {
                    using (FileStream stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        Byte[] data = new byte[stream.Length];
                        stream.Read(data, 0, (int)stream.Length);
                        stream.Close();
                        return data;
                    }
                }
                else
                {
                    return null;
                }
            }, true);
        }

        /// <summary>
        /// Creates any missing parent directories, then FileMode.Create truncates an existing file
        /// or creates a new one, so afterwards the file holds exactly content.
        /// </summary>
        public static void WriteBinary(string path, byte[] content)
        {
            RetryHelper.DoWithRetry(() =>
            {
                // Create directory path if it does not exist
                string directoryPath = Path.GetDirectoryName(path);
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                // Create file stream
                using (FileStream stream = System.IO.File.Open(path, System.IO.FileMode.Create))
                {                        
                    stream.Write(content, 0, content.Length);
                    stream.Close();
                }
            }, true);
        }

        /// <summary>
        /// The caller picks the FileMode. Create replaces the file and Append adds at its end,
        /// while Open and OpenOrCreate write from the start without truncating, so shorter content
        /// leaves the old tail behind it. Text is encoded as UTF-8 without a byte order mark, and
        /// parent directories are not created here.
        /// </summary>
        public static void Write(string path, string contentString, System.IO.FileMode mode)
        {
            RetryHelper.DoWithRetry(() =>
            {
                byte[] content = System.Text.Encoding.UTF8.GetBytes(contentString);
                using (FileStream stream = System.IO.File.Open(path, mode))
                {
                    stream.Write(content, 0, content.Length);
                    stream.Close();
                }
            }, true);
        }

        /// <summary>
        /// True only if both files exist, have the same length and produce the same MD5 hash. A
        /// length mismatch returns false before either file is read.
        /// </summary>
        public static bool AreFileEqual(string path1, string path2)
        {
            return RetryHelper.DoWithRetry<bool>(() =>
            {
                System.IO.FileInfo file1 = new System.IO.FileInfo(path1);
                System.IO.FileInfo file2 = new System.IO.FileInfo(path2);

                if (file1.Exists && file2.Exists)
                {
                    if (file1.Length == file2.Length)
                    {
                        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                        using (System.IO.FileStream stream1 = System.IO.File.OpenRead(file1.FullName))
                        using (System.IO.FileStream stream2 = System.IO.File.OpenRead(file2.FullName))
                        {
                            // Compares the two 16-byte digests element by element, since == on
                            // arrays would compare references.
                            if (md5.ComputeHash(stream1).SequenceEqual(md5.ComputeHash(stream2)))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }, true);
        }

        /// <summary>
        /// Returns the 16-byte MD5 digest of the file content, or null when the file does not
        /// exist.
        /// </summary>
        public static byte[] GetFileHash(string path)
        {
            return RetryHelper.DoWithRetry<byte[]>(() =>
            {
                System.IO.FileInfo file = new System.IO.FileInfo(path);

                if (file.Exists)
                {
                    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                    using (System.IO.FileStream stream = System.IO.File.OpenRead(file.FullName))
                    {
                        return md5.ComputeHash(stream);
                    }
                }
                else
                {
                    return null;
                }
            }, true);
        }

        /// <summary>
        /// Formats the digest as uppercase hex pairs joined by dashes, so bytes 0A and FF give
        /// "0A-FF" and a 16-byte digest yields 47 characters. A missing file gives an empty string.
        /// </summary>
        public static string GetFileHashString(string path)
        {
            byte[] revisionHash = GetFileHash(path);
            if(revisionHash != null)
            {
                return BitConverter.ToString(revisionHash);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Requires a non-empty path through Log.GacUtilities.Require, then strips the directory
        /// and only the last extension: C:\x\b.tar.gz gives b.tar.
        /// </summary>
        public static string GetFileNameWithoutExtension(string fileFullPath)
        {
            Log.GacUtilities.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetFileNameWithoutExtension(fileFullPath);
        }
        /// <summary>
        /// The delegate writes into the captured local so that the DirectoryInfo from the
        /// successful attempt can be returned. Directory.CreateDirectory also creates missing
        /// parents and succeeds when the directory already exists.
        /// </summary>
        public static System.IO.DirectoryInfo CreateDirectoryWithRetry(string directoryPath)
        {
            System.IO.DirectoryInfo directoryInfo = null;

            RetryHelper.DoWithRetry(() =>
                {
                    directoryInfo = System.IO.Directory.CreateDirectory(directoryPath);
                }, true);

            return directoryInfo;
        }

        /// <summary>
        /// The returned stream is open and owned by the caller, who must dispose it.
        /// </summary>
        public static System.IO.FileStream OpenFileForReadWithRetry(string filePath)
        {
            System.IO.FileStream stream = null;

            RetryHelper.DoWithRetry(() =>
            {
                stream = System.IO.File.OpenRead(filePath);
            }, true);

            return stream;
        }

        /// <summary>
        /// Uses the Windows Forms Application class, so the result is the full path of the running
        /// executable, including its file name.
        /// </summary>
        public static string GetApplicationFullPath()
        {
            return Application.ExecutablePath;
        }

        /// <summary>
        /// Copies the files of each level first, then recurses into every subdirectory, overwriting
        /// existing target files. These copies do not go through the retry helper.
        /// </summary>
        public static void CopyDirectory(string sourceDir, string targetDir)
        {
            if (string.IsNullOrEmpty(sourceDir) || string.IsNullOrEmpty(targetDir))
            {
                // Null and empty arguments both end here as ArgumentNullException.
                throw new ArgumentNullException("Invalid source or target directory");
            }

            // Check if target directory exist, if not create all directories
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }


            // The target is created before the source is checked, so a missing source still leaves
            // an empty target directory behind before the exception.
            DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDir);
            if (!sourceDirInfo.Exists)
            {
                throw new DirectoryNotFoundException("Source directory not found: " + sourceDir);
            }

            // Copy files
            FileInfo[] files = sourceDirInfo.GetFiles();
            foreach (FileInfo file in files)
            {
                file.CopyTo(Path.Combine(targetDir, file.Name), true);
            }

            // Copy subdirectories
            DirectoryInfo[] subDirs = sourceDirInfo.GetDirectories();
            foreach (DirectoryInfo subDir in subDirs)
            {
                CopyDirectory(subDir.FullName, Path.Combine(targetDir, subDir.Name));
            }
        }

        /// <summary>
        /// Does nothing for a missing file. Otherwise it asks the shell to open the file with its
        /// associated program. If that throws, it logs and tries to open the containing folder
        /// instead, so C:\data\r.pdf falls back to C:\data. If that also throws, it logs again and
        /// shows a warning message box, so no exception reaches the caller.
        /// </summary>
        public static void OpenFileWithDefaultApp(string filePath)
        {
            if (File.Exists(filePath))
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = filePath,
                    UseShellExecute = true,
                    RedirectStandardOutput = false,
                    CreateNoWindow = true,
                    Arguments = string.Empty
                };
                try
                {
                    Process.Start(startInfo);
                }
                catch (Exception)
                {
                    Log.GacUtilities.LogErrorWithoutException("Unable to start process with file path '" + filePath + "'.");
                    try
                    {
                        ProcessStartInfo dirStartInfo = new ProcessStartInfo
                        {
                            FileName = Path.GetDirectoryName(filePath),
                            UseShellExecute = true,
                            RedirectStandardOutput = false,
                            CreateNoWindow = true,
                            Arguments = string.Empty
                        };
                        Process.Start(dirStartInfo);
                    }
                    catch (Exception)
                    {
                        Log.GacUtilities.LogErrorWithoutException("Unable to start process with directory path '" + Path.GetDirectoryName(filePath) + "'.");
                        MessageBox.Show(
                        Resources.MSG_FileOpenImpossible,
                        Resources.MSG_FileOpenImpossibleCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    }
                }
            }
        }

        /// <summary>
        /// Check if the argument is a valid path and that no security issues are present.
        /// </summary>
        /// <param name="path">The string with the path that must be checked.</param>
        /// <returns>true if the path is valid and no security problems are present</returns>
        public static bool IsValidPath(string path)
        {
            string fullPath;
            // Discards the resolved path and keeps only the success flag.
            return TryGetFullPath(path, out fullPath);
        }

        /// <summary>
        /// Returns false with an empty result for null, empty or whitespace input, without calling
        /// GetFullPath. Otherwise result is the absolute path, with relative input resolved against
        /// the current directory; the path does not have to exist.
        /// </summary>
        public static bool TryGetFullPath(string path, out string result)
        {
            result = string.Empty;

            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            bool status = false;

            try
            {
                result = System.IO.Path.GetFullPath(path);
                status = true;
            }
            catch (ArgumentException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (System.NotSupportedException)
            {
            }
            catch (PathTooLongException)
            {
            }

            // Only the four caught exception types turn into false; any other exception from
            // GetFullPath propagates to the caller.
            return status;
        }

        #endregion
    }
}
