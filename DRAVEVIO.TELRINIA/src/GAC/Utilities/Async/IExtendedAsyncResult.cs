using System;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Async
{
    /// <summary>
    /// Results of async operation
    /// </summary>
    /// <typeparam name="T">Generic return value</typeparam>
    public interface IExtendedAsyncResult<T>:IAsyncResult, IDisposable
    {

        /// <summary>
        /// Finish an async operation as failed.
        /// Send a return code, be it custom/predefined constant
        /// </summary>
        /// <param name="returnCode"></param>
        void Fail(int returnCode);

        /// <summary>
        /// Last saved return code
        /// </summary>
        int ReturnCode { get; }

        /// <summary>
        /// Success or failure
        /// </summary>
        bool Success { get; }

        /// <summary>
        /// The result of the operation
        /// </summary>
        T Result { get; }

        /// <summary>
        /// The result is also IDisposable, so a caller should dispose it once done, whether the
        /// operation succeeded, failed or was canceled.
        /// </summary>
        void Cancel();
    }
}
