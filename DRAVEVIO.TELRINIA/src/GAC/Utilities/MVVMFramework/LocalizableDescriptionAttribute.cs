/*
 * A DescriptionAttribute whose given text is a resource key. On first read of Description it reads
 * the static Culture and ResourceManager properties of the resources type by reflection, looks the
 * key up for that culture, and stores the result in DescriptionValue, so later reads return the
 * stored text.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework {
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute {
        private readonly Type _resourcesType;
        private bool _isLocalized;
        public LocalizableDescriptionAttribute(string description, Type resourcesType) : base(description) {
            // This can be used in attributes
            _resourcesType = resourcesType;
        }
        /// <summary>
        /// Returns the property value for the given property.
        /// </summary>
        public override string Description {
            get {
                if (!_isLocalized) {
                    // Get property of static resources class
                    var culture = _resourcesType.InvokeMember(@"Culture", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, null, new object[] { }) as System.Globalization.CultureInfo;
                    // Set before the lookup, so a missing ResourceManager leaves the key as the
                    // description and no later read tries again.
                    _isLocalized = true;
                    var resMgr = _resourcesType.InvokeMember(@"ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, null, new object[] { }) as ResourceManager;
                    if (resMgr != null) {
                        // ResourceManager.GetString returns null when the key is not found, so
                        // Description then returns null.
                        DescriptionValue = resMgr.GetString(DescriptionValue, culture);
                    }
                 }
                return DescriptionValue;
            }
        }
    }
}
