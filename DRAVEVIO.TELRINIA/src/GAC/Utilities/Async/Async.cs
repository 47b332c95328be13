using System;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Async
{
    #region .Net Helper
    /// <summary>
    /// Async .Net Helper Class.
    /// </summary>
    public static class AsyncHelper
    {
        #region Extended Async Result Methods
        /// <summary>
        /// Get the extended asynchronous result's return value
        /// while ignoring return code.
        /// </summary>
        /// <typeparam name="T">return value type.</typeparam>
        /// <param name="async">Extended async result.</param>
        /// <returns>Return value.</returns>
        public static T GetAsyncResult<T>(
            IExtendedAsyncResult<T> async)
        {
            // The return code is discarded; only the result value reaches the caller.
            int errorCode;
            // A timeout of -1 is not positive, so the wait has no time limit and only ends when
            // the operation signals completion.
            return GetAsyncResult(async, -1, out errorCode);
        }

        /// <summary>
        /// Get the extended asynchronous result's return value and return code.
        /// </summary>
        /// <typeparam name="T">Return value type.</typeparam>
        /// <param name="async">Extended async result.</param>
        /// <param name="errorCode">async return code.</param>
        /// <returns>Return value.</returns>
        public static T GetAsyncResult<T>(
            IExtendedAsyncResult<T> async,
            out int errorCode)
        {
            // Passing -1 disables the timeout, so this overload blocks the caller until the
            // operation completes.
            return GetAsyncResult(async, -1, out errorCode);
        }

        /// <summary>
        /// Get the extended asynchronous result return value
        /// with timeout while ignoring return code.
        /// </summary>
        /// <typeparam name="T">Return value type.</typeparam>
        /// <param name="async">Extended async result.</param>
        /// <param name="timeout">Timeout (milisseconds).</param>
        /// <returns>Return value.</returns>
        public static T GetAsyncResult<T>(
            IExtendedAsyncResult<T> async, 
            int timeout)
        {
            // The return code is discarded; the timeout still applies and throws on expiry.
            int errorCode;
            return GetAsyncResult(async, timeout, out errorCode);
        }

        /// <summary>
        /// Get the extended asynchronous result return value and return code with timeout.
        /// </summary>
        /// <typeparam name="T">Return value type.</typeparam>
        /// <param name="async">Extended async result.</param>
        /// <param name="timeout">Timeout (milisseconds).</param>
        /// <param name="errorCode">Async operation return code.</param>
        /// <returns>Return value.</returns>
        public static T GetAsyncResult<T>(
                IExtendedAsyncResult<T> async,
                int timeout,
                out int errorCode)
        {
            // Wait until the asynchronous operation returns
            DateTime initTime = DateTime.Now;
            // Waiting in 100 ms slices instead of one blocking call lets the UI thread pump
            // messages in between, so the window keeps repainting while the caller waits.
            while (!async.AsyncWaitHandle.WaitOne(100))
            {
                // DoEvents can run other UI handlers re-entrantly while this loop is on the stack,
                // so callers must tolerate events firing during the wait.
                Application.DoEvents();
                // Zero or a negative timeout means wait forever; only a positive value is checked.
                if (timeout > 0)
                {
                    // The check runs only after a 100 ms slice has elapsed, so the real wait can
                    // exceed the timeout by up to one slice plus the time DoEvents takes.
                    if ((DateTime.Now - initTime).TotalMilliseconds > timeout)
                    {
                        // The operation is cancelled before throwing so it does not keep running
                        // after the caller has given up; it is not disposed on this path.
                        async.Cancel();
                        throw new AsyncOperationTimeoutException();
                    }
                }
            }

            // Get the return code
            errorCode = async.ReturnCode;

            // Get the return value
            T returnValue = async.Result;
            // Code and result are read before disposing, because the async object is unusable
            // afterwards; callers must not touch it again once this returns.
            async.Dispose();

            return returnValue;
        }

        /// <summary>
        /// Wait until the asynchronous operation returns.
        /// </summary>
        /// <typeparam name="T">Return value type.</typeparam>
        /// <param name="async">Extended async result.</param>
        /// <param name="timeout">Timeout (milisseconds).</param>
        /// <returns>Return true if the operation has finished and false if get a timeout.</returns>
        public static bool Wait<T>(
                IExtendedAsyncResult<T> async,
                int timeout)
        {
            // Wait until the asynchronous operation returns
            DateTime initTime = DateTime.Now;
            // Same 100 ms pumping loop as GetAsyncResult, but this method neither cancels, reads
            // nor disposes the operation.
            while (!async.AsyncWaitHandle.WaitOne(100))
            {
                Application.DoEvents();
                if (timeout > 0)
                {
                    if ((DateTime.Now - initTime).TotalMilliseconds > timeout)
                    {
                        // On timeout the operation is left running and undisposed; the caller
                        // still owns it and may wait again or cancel it.
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion
    }
    #endregion

    #region Exceptions
    /// <summary>
    /// Async operation generic exception.
    /// </summary>
    public class AsyncOperationException : Exception
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncOperationException"/> class.
        /// </summary>
        public AsyncOperationException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncOperationException"/> class
        /// with a specified error _message.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public AsyncOperationException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncOperationException"/> class
        /// with a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public AsyncOperationException(string message, Exception innerException)
            : base(message, innerException)
        { }
        #endregion
    }

    /// <summary>
    /// Thrown when there is an error starting the async operation.
    /// </summary>
    public class AsyncOperationStartException : AsyncOperationException
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncOperationStartException"/> class.
        /// </summary>
        public AsyncOperationStartException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncOperationStartException"/> class
        /// with a specified error _message.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public AsyncOperationStartException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncOperationStartException"/> class
        /// with a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public AsyncOperationStartException(string message, Exception innerException)
            : base(message, innerException)
        { }
        #endregion
    }

    /// <summary>
    /// Thrown when there is a timeout on the async operation.
    /// </summary>
    public class AsyncOperationTimeoutException : AsyncOperationException
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncOperationTimeoutException"/> class.
        /// </summary>
        public AsyncOperationTimeoutException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncOperationTimeoutException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public AsyncOperationTimeoutException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncOperationTimeoutException"/> class
        /// with a specified error message and a reference to the inner exception that
        /// is the cause of this exception.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public AsyncOperationTimeoutException(string message, Exception innerException)
            : base(message, innerException)
        { }
        #endregion
    }
    #endregion
}
