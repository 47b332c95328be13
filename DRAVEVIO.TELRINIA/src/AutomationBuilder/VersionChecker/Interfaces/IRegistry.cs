using System;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Interfaces
{
    /// <summary>
    /// Interface definition for registry querying
    /// </summary>
    internal interface IRegistry
    {
        /// <summary>
        /// Gets the value from registry.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="valueName">Name of the value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        object GetValue(String keyName, String valueName, Object defaultValue);
    }
}
