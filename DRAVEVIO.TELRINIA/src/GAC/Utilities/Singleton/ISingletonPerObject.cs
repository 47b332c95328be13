/*
 * Declares an object bound to a project handle and an object guid, with a cleanup call.
 */
using System;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Singleton
{
    public interface ISingletonPerObject
    {
        Int32 ProjectHandle { get; set; }
        Guid ObjectGuid { get; set; }
        void CleanUp();
    }
}
