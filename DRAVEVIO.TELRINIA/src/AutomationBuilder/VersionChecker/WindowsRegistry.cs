using Microsoft.Win32;

using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Interfaces;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Abstraction of the access to the Windows registry. Subject to unit tests.
    /// </summary>
    internal class WindowsRegistry : IRegistry
    {
        /// <summary>
        /// Read a value from the registry 
        /// </summary>
        /// <param name="keyName">Patgh to the registry</param>
        /// <param name="valueName">The value to read</param>
        /// <param name="defaultValue">Returned if the value was not found</param>
        /// <returns>The registry value found or the specified default value</returns>
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            // Registry.GetValue returns null when the key does not exist and defaultValue when
            // only the value is missing. keyName must start with a valid root such as
            // HKEY_LOCAL_MACHINE.
            return global::Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
        }
    }
}
