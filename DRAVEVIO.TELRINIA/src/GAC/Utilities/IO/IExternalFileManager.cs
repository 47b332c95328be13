/*
 * Declares management of a project directory tied to a project handle and object guid. The
 * directory can be created or reused, extracted, or deleted, and it can be checked for changes,
 * optionally with an exclusion filter. It can be zipped, with or without a meta object and
 * filters. A file system watcher reports changes through FileChanged, and one
 * CreateOrReuseProjectDirectory overload chooses whether that watcher starts.
 */
using System;
using System.IO;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO
{
    public interface IExternalFileManager
    {
        void InitializeFileInfo();
        void CreateOrReuseProjectDirectory();
        void CreateOrReuseProjectDirectory(Boolean startFileSystemWatcher);
        Boolean DeleteProjectDirectory();
        Boolean ExtractProjectDirectory();
        void ExtractProjectDirectoryWhenZipDirty();

        Boolean IsPrimaryProject { get; set; }
        string ProjectDirectory { get; }
        Guid ObjectGuid { get; }
        Int32 ProjectHandle { get; }
        Boolean ProjectDirectoryExists();
        Boolean IsDirty();
        Boolean IsDirty(string[] exclusionFilter);
        Boolean IsZipDirty();
        void ZipExternalDirectory();
        void ZipExternalDirectory(object metaObject);
        void ZipExternalDirectory(object metaObject, string[] exclusionFilter);
        void ZipExternalDirectory(string[] exclusionFilter);
        void StartFileSystemWatcher();
        void StopFileSystemWatcher();
        event System.EventHandler<System.IO.FileSystemEventArgs> FileChanged;


    }
}
