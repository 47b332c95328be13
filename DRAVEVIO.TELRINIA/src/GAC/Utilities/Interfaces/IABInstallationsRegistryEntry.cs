/*
 * Declares adding and listing product keys, and getting a string-keyed dictionary of installed
 * product info.
 */
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Interfaces
{
    public interface IABInstallationsRegistryEntry
    {
        void AddABProductKey(string productKey);

        IList<string> GetABProductKeys();

        IDictionary<string, IABInstallationInfo> GetInstalledABProductsInfo();
    }

}
