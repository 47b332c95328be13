/*
 * Declares host services, most of them addressed by project handle and object guid. They cover
 * showing errors, invoking a delegate on the primary thread either synchronously or
 * asynchronously, and logging messages and exceptions. They also look up object names, existence
 * and dirty state, mark an object or the primary project dirty, and read or store an object's blob
 * together with its hash.
 */
using System;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO
{
    public interface IExternalFileManagerPlatformAdapter
    {
        void ShowErrorMessage(String message);
        void InvokeInPrimaryThread(Delegate dlgt, object[] args, bool async);
        string GetName(int projectHandle, Guid objectGuid);
        Boolean ExistsObject(int projectHandle, Guid objectGuid);
        Int32 GetPrimaryProjectHandle();
        void SetPrimaryProjectDirty();
        void LogException(Exception ex);
        void LogException(Exception ex, String message);
        void LogMessage(String message);
        Boolean IsObjectDirty(int projectHandle, Guid objectGuid);
        void SetObjectDirty(int projectHandle, Guid objectGuid);
        Byte[] GetBlob(int projectHandle, Guid objectGuid);
        Byte[] GetBlobHash(int projectHandle, Guid objectGuid);
        void SetBlobAndHash(int projectHandle, Guid objectGuid, Object metaObject, Byte[] blob, Byte[] blobHash);
    }
}
