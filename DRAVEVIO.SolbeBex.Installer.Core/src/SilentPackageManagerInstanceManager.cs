/*
 * Keeps a registry from profile name to silent package manager instance. GetInstance hands out a
 * registered instance only if it is still running and initialized; otherwise it stops and removes
 * it. Because ENABLE_MULTI_INSTANCE_SUPPORT is false, every other registered instance is shut down
 * before a new one is started with Start(true), which waits for initialization. A new instance is
 * registered only if that start succeeds, and GetInstance returns null when it fails.
 * DeleteInstance and ShutDownAllInstances stop instances and remove them from the registry.
 */
using System;
using System.Collections.Concurrent; 
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Core
{
    public static class SilentPackageManagerInstanceManager
    {

        /// <summary>
        /// Keys are profile strings. ConcurrentDictionary rejects null keys, so GetInstance and
        /// DeleteInstance need a non-null profile.
        /// </summary>
        private static ConcurrentDictionary<String, ISilentPackageManagerInstance> profileToSilentPackageManagerInstanceCollection = new ConcurrentDictionary<string, ISilentPackageManagerInstance>();
        private static object lockObject = new object();
        private static bool _multiInstancesUsedParallel = false;


        private const bool ENABLE_MULTI_INSTANCE_SUPPORT = false;

        public static ISilentPackageManagerInstance GetInstance(String profile)
        {
            ISilentPackageManagerInstance packageExec = null;

            // The whole check, stop and start sequence runs under this lock, so two GetInstance
            // callers cannot start instances at the same time.
            lock (lockObject)
            {
                if (profileToSilentPackageManagerInstanceCollection.TryGetValue(profile, out packageExec))
                {
                    // A registered instance that has exited or never finished initializing is
                    // stopped and removed, and the code below replaces it.
                    if (!packageExec.IsRunningAndComponentManagerInitialized)
                    {
                        packageExec.Stop();
                        packageExec = null;
                        ISilentPackageManagerInstance removedInstance;
                        if (!profileToSilentPackageManagerInstanceCollection.TryRemove(profile, out removedInstance))
                        {
                            Log.Detailed.LogInformation("Profile : " + profile + " with faulty instance is not removed from silentpackagemanager list");
                        }
	                }
                    Log.Detailed.LogInformation("Get SilentPackageManager instance for " + profile + " from list");
                }

                if (packageExec == null)
                {
                    // Registered instances for other profiles are shut down first, so after a
                    // successful start only the new instance is registered.
                    if (!ENABLE_MULTI_INSTANCE_SUPPORT && profileToSilentPackageManagerInstanceCollection.Count > 0)
                    {
                        Log.Detailed.LogInformation("No multi instance support of SPM. Shutdown all open SPMs.");
                        ShutDownAllInstances(false);
                    }

                    packageExec = new SilentPackageManager(profile);
                    // Start(true) waits for the initialization line. On failure nothing is
                    // registered and null is returned, so callers must handle null.
                    if(packageExec.Start(true))
                    {
                        Log.Detailed.LogInformation("SilentPackageManager started for " + profile);
                        if (!profileToSilentPackageManagerInstanceCollection.TryAdd(profile, packageExec))
                        {
                            Log.Detailed.LogInformation(profile + " is not added to silentpackagemanager list");
                        }
                    }
                    else
                    {
                        packageExec = null;
                    }
                }

                return packageExec;
            }
        }

        /// <summary>
        /// Does nothing for a profile that is not registered.
        /// SilentPackageManager.WaitForCommandExecution calls this after the process reports it has
        /// shut down.
        /// </summary>
        public static void DeleteInstance(String profile)
        {
            ISilentPackageManagerInstance packageExec = null;
            if (profileToSilentPackageManagerInstanceCollection.TryGetValue(profile, out packageExec))
            {
                packageExec.Stop();
                ISilentPackageManagerInstance removedInstance;
                if (!profileToSilentPackageManagerInstanceCollection.TryRemove(profile, out removedInstance))
                {
                    Log.Detailed.LogInformation(profile + " is not removed from silentpackagemanager list on DeleteInstance method call");
                }
            }
        }

        /// <summary>
        /// Stops every registered instance and then empties the registry. If both the flag and
        /// finish are true, it launches one unregistered instance with no profile through
        /// Start(false), which does not wait for that process.
        /// </summary>
        public static void ShutDownAllInstances(bool finish)
        {
            foreach (System.Collections.Generic.KeyValuePair<String, ISilentPackageManagerInstance> packageExec in profileToSilentPackageManagerInstanceCollection)
            {
                packageExec.Value.Stop();
            }
            profileToSilentPackageManagerInstanceCollection.Clear();
            if (_multiInstancesUsedParallel && finish)
            {
                _multiInstancesUsedParallel = false;
                SilentPackageManager silentPackageManager = new SilentPackageManager(null);
                silentPackageManager.Start(false);
            }
        }

    }
}
