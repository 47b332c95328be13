using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Singleton
{
    /// <remarks>
    /// For providing the singleton behavior for classes that can have one instance by complete object,
    /// that means for each object created in the ICE GUI there should have one object relationed by 
    /// the Guid and the project handle.
    /// </remarks>
    public abstract class SingletonPerObjectMap<T> where T : class, ISingletonPerObject, new()
    {
        #region Singleton implementation
        /// <summary>
        /// Instances are keyed first by project handle, then by object GUID, so the same GUID in
        /// two projects gets two separate instances.
        /// </summary>
        readonly Dictionary<int, Dictionary<Guid, T>> _instances = new Dictionary<int, Dictionary<Guid, T>>();
        #endregion

        #region Private methods

        /// <summary>
        /// Resolved lazily on the first CleanUp and then cached for the life of the map.
        /// </summary>
        IExternalFileManagerPlatformAdapter _platformAdapter;

        private const string PlatformAdapterGuid = "{3659B87B-46EF-4048-B8F2-322631821457}";

        /// <summary>
        /// Get the proccess platform adapter.
        /// </summary>
        /// <returns></returns>
        private IExternalFileManagerPlatformAdapter GetPlatformAdapter()
        {
            // Resolution is deferred to first use because ResolveType is abstract and is supplied
            // by the derived class.
            if (_platformAdapter == null)
            {
                _platformAdapter = ResolveType<IExternalFileManagerPlatformAdapter>(new Guid(PlatformAdapterGuid));
            }

            return _platformAdapter;
        }

        /// <summary>
        /// So each instance can be resolved independently calling the plataform adapter and finding the
        /// right element.
        /// </summary>
        /// <typeparam name="T2"></typeparam>
        /// <param name="typeGuid"></param>
        /// <returns></returns>
        protected abstract T2 ResolveType<T2>(Guid typeGuid);
        #endregion

        #region Public Methods

        /// <summary>
        /// Get the object related to the projectHandle and to the GUID.
        /// In case of already exists the instance, only returns it, if not, create a new instance, add in 
        /// the dictionary and returns.
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="objectGuid"></param>
        /// <returns></returns>
        public T GetInstance(int projectHandle, Guid objectGuid)
        {
            // The per-project dictionary is created on demand, so GetInstance never fails for an
            // unknown handle.
            if (!_instances.ContainsKey(projectHandle))
            {
                _instances.Add(projectHandle, new Dictionary<Guid, T>());
            }

            if (!_instances[projectHandle].ContainsKey(objectGuid))
            {
                // T needs a public parameterless constructor; its identity is set here and is
                // later used by CleanUp to locate the entry.
                T newInstance = new T
                {
                    ProjectHandle = projectHandle,
                    ObjectGuid = objectGuid
                };                
                _instances[projectHandle].Add(objectGuid, newInstance);
            }

            // Repeated calls with the same handle and GUID always return the same object.
            return _instances[projectHandle][objectGuid];
        }

        /// <summary>
        /// Try to get an instance.
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="objectGuid"></param>
        /// <returns>The instance or NULL if none exists.</returns>
        public T TryGetInstance(int projectHandle, Guid objectGuid)
        {
            // Unlike GetInstance, this never creates an entry, so it can be used to probe without
            // growing the map.
            if (_instances.ContainsKey(projectHandle) && _instances[projectHandle].ContainsKey(objectGuid))
            {
                return _instances[projectHandle][objectGuid];
            }

            // A null return means no instance exists; the caller must check for it.
            return null;
        }

        /// <summary>
        /// Remove the objects that does not exists anymore of the memory.
        /// </summary>
        public void CleanUp()
        {
            //If one object was killed, by nuts way (using alt + F4), the singleton object does not knows it.
            //Need to remove the instances, because when open a new project, the Codesys will reuse the same IDs.
            //Actually got the object, and send the projectAutomation with the new ProjectID, but cannot get the data of the
            //new opened project, and causes Codesys ERROR_NO_PROJECT.
            List<T> instancesToRemove = new List<T>();
            // Removals are only collected here; changing the dictionaries while enumerating their
            // keys would throw.
            foreach (int handle in _instances.Keys)
            {
                foreach (Guid guid in _instances[handle].Keys)
                {
                    // Each stored object costs one query to the platform adapter, which decides
                    // whether the object still exists.
                    if (!GetPlatformAdapter().ExistsObject(handle, guid))
                    {
                        instancesToRemove.Add(_instances[handle][guid]);
                    }
                }
            }

            foreach (T item in instancesToRemove)
            {
                int handle = item.ProjectHandle;
                Guid guid = item.ObjectGuid;
                // The instance's own CleanUp runs before it is dropped from the map.
                item.CleanUp();
                _instances[handle].Remove(guid);

                // An emptied project entry is removed so the handle can be reused later without
                // stale state.
                if (!_instances[handle].Any())
                {
                    _instances.Remove(handle);
                }
            }
        }
        #endregion

    }
}
