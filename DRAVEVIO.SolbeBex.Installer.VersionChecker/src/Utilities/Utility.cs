using System;
using System.IO;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    /// <summary>
    /// File and path helpers of the version checker.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Gets the version checker's log file path under the common application data folder,
        /// e.g. "...\DriveApplicationBuilderInstaller\25.0\VersionChecker.log".
        /// </summary>
        public static string GetAppLogFilePathFromEnvSpecialFolderEnum()
        {
            return GetFilePathWithMajorVersion(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DriveApplicationBuilderInstaller\\{0}\\VersionChecker.log"));
        }

        /// <summary>
        /// Replaces {0} in the path with the major version, e.g. "x:\Something{0}\Small.exe" becomes "x:\Something25.0\Small.exe".
        /// </summary>
        public static string GetFilePathWithMajorVersion(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                return string.Format(filePath, string.Format("{0}.0", typeof(Utility).Assembly.GetName().Version.Major));
            }

            return filePath;
        }

        public static bool IsFileExists(string fileFullPath)
        {
            return File.Exists(fileFullPath);
        }

        public static bool IsDirectoryExists(string dirPath)
        {
            return Directory.Exists(dirPath);
        }

        public static string GetFileNameWithoutExtension(string fileFullPath)
        {
            return Path.GetFileNameWithoutExtension(fileFullPath);
        }

        /// <summary>
        /// Renames the file within its folder, keeping its extension ("a.log" with "b" becomes "b.log").
        /// </summary>
        /// <returns>true if renamed; false if the file is missing or the copy fails.</returns>
        public static bool RenameExistingFile(string srcFileFullPath, string dstFileNameWithoutExt, bool isOverWrite = false)
        {
            try
            {
                if (IsFileExists(srcFileFullPath))
                {
                    File.Copy(srcFileFullPath, Path.Combine(Path.GetDirectoryName(srcFileFullPath), dstFileNameWithoutExt + Path.GetExtension(srcFileFullPath)), isOverWrite);
                    File.Delete(srcFileFullPath);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("\t " + ex.Message, System.Diagnostics.TraceEventType.Error);
            }

            return false;
        }

        /// <returns>true if deleted; else false.</returns>
        public static bool DeleteExistingFile(string fileFullPath)
        {
            try
            {
                if (IsFileExists(fileFullPath))
                {
                    File.Delete(fileFullPath);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorBase.WriteToLog("\t " + ex.Message, System.Diagnostics.TraceEventType.Error);
            }

            return false;
        }

        /// <summary>
        /// Expands the environment variables of a path; on a 64-bit OS "%ProgramFiles%",
        /// "%CommonProgramFiles%" and "%System%" are taken as their (x86) folders.
        /// </summary>
        public static string ResolveEnvironmentVariablesInString(string inputUnresolvedString)
        {
            string resolvedString = inputUnresolvedString;
            if (resolvedString.Contains("%"))
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    int lastPercentIndex = resolvedString.LastIndexOf("%");
                    string subStringBeforeLastPercent = resolvedString.Substring(0, lastPercentIndex + 1).Trim(Path.GetInvalidPathChars());
                    if (string.Equals(subStringBeforeLastPercent, "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase)
                        || string.Equals(subStringBeforeLastPercent, "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase)
                        || string.Equals(subStringBeforeLastPercent, "%System%", StringComparison.CurrentCultureIgnoreCase))
                    {
                        resolvedString = resolvedString.Substring(0, lastPercentIndex) + "(x86)%" + resolvedString.Substring(lastPercentIndex + 1);
                    }
                }

                resolvedString = Environment.ExpandEnvironmentVariables(resolvedString).Trim(Path.GetInvalidPathChars());
            }

            return resolvedString;
        }
    }
}
