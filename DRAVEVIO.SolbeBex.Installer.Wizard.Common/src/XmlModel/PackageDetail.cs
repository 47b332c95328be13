/*
 * Holds one package's name, setup and installed versions, state lines and description for data
 * binding. Every setter stores the value and then raises PropertyChanged with the property's name
 * through the shared helper. No setter checks whether the value actually changed, so assigning the
 * same value still notifies.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    public sealed class PackageDetail : System.ComponentModel.INotifyPropertyChanged
    {
        private string _packageName;
        public string PackageName
        {
            get { return _packageName; }
            set { _packageName = value; OnPropertyChanged("PackageName"); }
        }

        private string _setupVersion;
        public string SetupVersion
        {
            get { return _setupVersion; }
            set { _setupVersion = value; OnPropertyChanged("SetupVersion"); }
        }

        private string _installedVersion;
        public string InstalledVersion
        {
            get { return _installedVersion; }
            set { _installedVersion = value; OnPropertyChanged("InstalledVersion"); }
        }

        /// <summary>
        /// Notification fires only when a new list is assigned. Adding to or removing from the
        /// current list raises nothing, so a bound view will not see those edits unless the list is
        /// reassigned.
        /// </summary>
        private IList<string> _state;
        public IList<string> State
        {
            get { return _state; }
            set { _state = value; OnPropertyChanged("State"); }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed; otherwise it passes this object as sender.
        /// </summary>
        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
