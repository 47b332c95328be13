using System;
using System.Threading;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Retry
{
    /// <summary>
    /// Runs a file or registry operation again after a failure (for example a file locked by a
    /// scanner). With throwOnFailure true the last failure reaches the caller; with false it is
    /// logged and dropped, and the caller reads the result from the file system.
    /// </summary>
    public static class RetryHelper
    {
        /// <summary>
        /// Number of attempts after the first one.
        /// </summary>
        public static int NoOfRetries = 3;

        /// <summary>
        /// Delay between two attempts in milliseconds.
        /// </summary>
        public static int DelayBetweenRetries = 3 * 1000;

        public static void DoWithRetry(Action action, bool throwOnFailure = true)
        {
            DoWithRetry<object>(() => { action(); return null; }, throwOnFailure);
        }

        public static T DoWithRetry<T>(Func<T> func, bool throwOnFailure = true)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return func();
                }
                catch (Exception ex)
                {
                    if (attempt >= NoOfRetries)
                    {
                        if (throwOnFailure)
                        {
                            throw;
                        }
                        Log.GacUtilities.LogError(ex);
                        return default(T);
                    }
                    Thread.Sleep(DelayBetweenRetries);
                }
            }
        }
    }
}
