/*
 * Keeps at most one silent package manager per profile, and one at a time: GetInstance reuses a
 * registered instance only while it is running and initialized, otherwise stops it, shuts down
 * every other registered instance and starts a fresh one for the requested profile. DeleteInstance
 * and ShutDownAllInstances stop and unregister instances, and ResetPluginCache also launches a
 * profile-less run that rebuilds the plugin cache.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.Core
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;

    public static class SilentPackageManagerInstanceManager
    {
        /// <summary>
        /// Keyed by profile name; because ConcurrentDictionary rejects null keys, GetInstance and
        /// DeleteInstance throw ArgumentNullException for a null profile.
        /// </summary>
        private static ConcurrentDictionary<string, ISilentPackageManagerInstance> profileToSilentPackageManagerInstanceCollection 
            = new ConcurrentDictionary<string, ISilentPackageManagerInstance>(); 

        private static object lockObject = new object();

        private const  bool ENABLE_MULTI_INSTANCE_SUPPORT = false;

        private static bool _multiInstancesUsedParallel = false;

        public static ISilentPackageManagerInstance GetInstance(string profile)
        {
            ISilentPackageManagerInstance silentPackageManagerInstance = null;

            // The lookup, cleanup and start sequence runs under one lock, so two GetInstance
            // callers can't both launch a helper for the same profile; DeleteInstance and
            // ShutDownAllInstances do not take this lock.
            lock (lockObject)
            {
                if (profileToSilentPackageManagerInstanceCollection.TryGetValue(profile, out silentPackageManagerInstance))
                {
                    //check if silentPackageManagerInstance is not working properly and also remove from the profileToSilentPackageManagerInstanceCollection list
                    if (!silentPackageManagerInstance.IsRunningAndComponentManagerInitialized)
                    {
                        silentPackageManagerInstance.Stop();
                        silentPackageManagerInstance = null;
                        ISilentPackageManagerInstance removedInstance = null;
                        if(!profileToSilentPackageManagerInstanceCollection.TryRemove(profile, out removedInstance))
                        {
                            Log.Detailed.LogInformation("Profile : " + profile + " with faulty instance is not removed from silentpackagemanager list");
                        }
                    }
                    Log.Detailed.LogInformation("Get SilentPackageManager instance for " + profile + " from list");
                }

                if (silentPackageManagerInstance == null)
                {
                    // Any remaining entry belongs to another profile; all of them are stopped and
                    // cleared so only the new helper stays alive. With the flags as shown, this
                    // call only stops, clears and returns true.
                    if (profileToSilentPackageManagerInstanceCollection.Count > 0)
                    {
                        Log.Detailed.LogInformation("No multi instance support of SPM. Shutdown all open SPMs.");
                        ShutDownAllInstances(false);
                    }

                    silentPackageManagerInstance = new SilentPackageManager(profile);
                    // Start(true) waits for the helper to report initialization; a false result
                    // returns null to the caller and nothing is registered.
                    if (silentPackageManagerInstance.Start(true))
                    {
                        Log.Detailed.LogInformation("SilentPackageManager started for " + profile);
                        if (!profileToSilentPackageManagerInstanceCollection.TryAdd(profile, silentPackageManagerInstance))
                        {
                            Log.Detailed.LogInformation(profile + " is not added to silentpackagemanager list");
                        }
                    }
                    else
                    {
                        silentPackageManagerInstance = null;
                    }
                }
         
                return silentPackageManagerInstance;
            }
        }

        public static void DeleteInstance(string profile)
        {
            ISilentPackageManagerInstance silentPackageManagerInstance = null;
            if (profileToSilentPackageManagerInstanceCollection.TryGetValue(profile, out silentPackageManagerInstance))
            {
                silentPackageManagerInstance.Stop();
                ISilentPackageManagerInstance removedInstance;
                if (!profileToSilentPackageManagerInstanceCollection.TryRemove(profile, out removedInstance))
                {
                    Log.Detailed.LogInformation(profile + " is not removed from silentpackagemanager list on DeleteInstance method call");
                }
            }
        }

        public static bool ShutDownAllInstances(bool finish, bool forceResetOfPluginCache = false)
        {
            foreach (KeyValuePair<string, ISilentPackageManagerInstance> instance in profileToSilentPackageManagerInstanceCollection)
            {
                instance.Value.Stop();
            }

            // After every entry is stopped and removed, the condition below parses as
            // (_multiInstancesUsedParallel & finish) | forceResetOfPluginCache, because & binds
            // tighter than |: a forced reset always starts a new run, otherwise both flags must be
            // true; both operators evaluate every operand.
            profileToSilentPackageManagerInstanceCollection.Clear();

            //this case can happen when ShutDownAllInstances(false) -> start spm -> create new instance
            //-> execute command -> at the end of install call ShutDownAllInstances(false) -> cache is not refreshed
            //secondly check this flag is set only if multi instances are run in parallel otherwise no need to do as it is being handled in the other conditions only
            if (_multiInstancesUsedParallel & finish | forceResetOfPluginCache)
            {
                _multiInstancesUsedParallel = false;

                var silentPackageManager = new SilentPackageManager(null);
                // With finish false, as from ResetPluginCache, Start waits for the cache run and
                // returns true only if it exited with code 0; with finish true it returns as soon
                // as the process is launched.
                var waitForInit = !finish;
                return silentPackageManager.Start(waitForInit);
            }

            return true;
        }

        public static bool ResetPluginCache()
        {
            return ShutDownAllInstances(false, forceResetOfPluginCache: true);
        }
    }
}
