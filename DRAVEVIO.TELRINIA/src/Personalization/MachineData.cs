/*
 * Gathers machine details for personalization. The OS version, the installed and current culture
 * names and the screen sizes are read from the environment each time a property is read.
 * Virtual-machine detection runs once in the constructor through two WMI queries, and its result
 * is cached in two fields. Every setter is empty, so assigned values are discarded and the getters
 * keep reporting the machine's own values.
 */
using System;
using System.Management;
using System.Windows;

namespace DRAVEVIO.TELRINIA.Personalization
{
    /// <summary>
    /// This class represents all needed machine infos for the personalization.
    /// Additionally it contains establishment for personalization.
    /// </summary>
    public class MachineData
    {
        #region Variables

        private bool _isVirtualMachine;
        /// <summary>
        /// Stays false and "none" unless CheckVirtualEnv matches a known hypervisor signature.
        /// </summary>
        private string _virtualMachineType = "none";

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public MachineData()
        {
            // Both WMI queries run on every construction, and User.Machine builds a new instance
            // on each get.
            CheckVirtualEnv();
        }

        #region Properties

        /// <summary>
        /// Gets the OS version of current machine.
        /// </summary>
        public string OSVersion
        {
            get { return System.Environment.OSVersion.Version.ToString(); }
            // Empty setter, as on every property here; an assigned value is dropped.
            set { }
        }

        /// <summary>
        /// Gets the installed culture info name of current machine.
        /// </summary>
        public string InstalledCulture
        {
            get { return System.Globalization.CultureInfo.InstalledUICulture.EnglishName; }
            set { }
        }

        /// <summary>
        /// Gets the current culture info name of current machine.
        /// </summary>
        public string CurrentCulture
        {
            get { return System.Globalization.CultureInfo.CurrentCulture.EnglishName; }
            set { }
        }

        /// <summary>
        /// Gets the screen size.
        /// </summary>
        public string VirtualScreenSize
        {
            // Virtual screen spanning all monitors, in WPF device-independent units, formatted
            // with the current culture; for example, two 1920x1080 monitors side by side at 100%
            // scaling give "3840 x 1080".
            get { return $"{SystemParameters.VirtualScreenWidth} x {SystemParameters.VirtualScreenHeight}"; }
            set { }
        }

        /// <summary>
        /// Gets the primary screen size.
        /// </summary>
        public string PrimaryScreenSize
        {
            get { return $"{SystemParameters.PrimaryScreenWidth} x {SystemParameters.PrimaryScreenHeight}"; }
            set { }
        }

        /// <summary>
        /// Gets if running under virtual machine.
        /// </summary>
        public bool IsVirtualMachine
        {
            get { return _isVirtualMachine; }
            set { }
        }

        /// <summary>
        /// Gets if running under virtual machine.
        /// </summary>
        public string VirtualMachineType
        {
            get { return _virtualMachineType; }
            set { }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks virtual environment.
        /// </summary>
        private void CheckVirtualEnv()
        {
            // First pass reads the computer system's manufacturer and model. The first rule that
            // matches sets both fields and ends only this loop.
            using (var searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem"))
            using (var items = searcher.Get())
            {
                foreach (var item in items)
                {
                    // Values are lowercased so matching ignores case. A null Manufacturer or Model
                    // makes ToString throw, and the exception propagates out of the constructor.
                    string manufacturer = item["Manufacturer"].ToString().ToLowerInvariant();
                    string model = item["Model"].ToString().ToLowerInvariant();
                
                    // Order matters: a Microsoft manufacturer with "virtual" in the model, such as
                    // "Virtual Machine", is reported as VirtualPC. VirtualBox is tested last and
                    // only by model.
                    if ((manufacturer == "microsoft corporation") && model.Contains("virtual"))
                    {
                        _isVirtualMachine = true;
                        _virtualMachineType = "Microsoft VirtualPC";
                        break;
                    }

                    if (manufacturer.Contains("vmware"))
                    {
                        _isVirtualMachine = true;
                        _virtualMachineType = "VMware";
                        break;
                    }

                    if (manufacturer.Contains("xen"))
                    {
                        _isVirtualMachine = true;
                        _virtualMachineType = "Xen";
                        break;
                    }

                    if (model.Contains("virtualbox"))
                    {
                        _isVirtualMachine = true;
                        _virtualMachineType = "VirtualBox";
                        break;
                    }
                }
            }

            // The second pass runs even after a first-pass match, and a BIOS hit overwrites the
            // type. For example, a system flagged as VirtualBox whose BIOS name or version
            // contains "xen" ends up reported as "Xen".
            using (var searcher = new ManagementObjectSearcher("Select * from Win32_BIOS"))
            using (var items = searcher.Get())
            {
                foreach (var item in items)
                {
                    string name = item["Name"].ToString().ToLowerInvariant();
                    string version = item["Version"].ToString().ToLowerInvariant();
                    // Name and version are joined so a signature in either one matches. Return
                    // ends the whole check at the first hit.
                    string nameVersion = name + version;
                
                    if (nameVersion.Contains("vmware"))
                    {
                        _isVirtualMachine = true;
                        _virtualMachineType = "VMware";
                        return;
                    }

                    if (nameVersion.Contains("xen"))
                    {
                        _isVirtualMachine = true;
                        _virtualMachineType = "Xen";
                        return;
                    }
                }
            }
        }

        #endregion
    }
}
