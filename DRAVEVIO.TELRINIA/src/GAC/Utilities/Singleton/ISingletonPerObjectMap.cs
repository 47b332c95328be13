/*
 * Declares getting, or trying to get, an instance of T for a project handle and object guid, plus
 * a cleanup call for the map.
 */
using System;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Singleton
{
    public interface ISingletonPerObjectMap<T>
    {
        T GetInstance(Int32 projectHandle, Guid objectGuid);
        T TryGetInstance(Int32 projectHandle, Guid objectGuid);
        void CleanUp();
    }
}
