/*
 * Holds one package's name, setup version, installed version, state list and description, and
 * raises PropertyChanged with the changed property's name on every assignment so data-bound views
 * refresh. Notification fires even when the new value equals the old one, and nothing is validated
 * or copied.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    public sealed class PackageDetail : INotifyPropertyChanged
    {
        string _packageName;
        public string PackageName
        {
            get { return _packageName; }
            set { _packageName = value; OnPropertyChanged("PackageName"); }
        }
        string _setupVersion;
        public string SetupVersion
        {
            get { return _setupVersion; }
            set { _setupVersion = value; OnPropertyChanged("SetupVersion"); }
        }
        string _installedVersion;
        public string InstalledVersion
        {
            get { return _installedVersion; }
            set { _installedVersion = value; OnPropertyChanged("InstalledVersion"); }
        }
        /// <summary>
        /// Only assigning a new list raises PropertyChanged; adding items to or removing items from
        /// the current list notifies nothing.
        /// </summary>
        IList<string> _state;
        public IList<string> State
        {
            get { return _state; }
            set { _state = value; OnPropertyChanged("State"); }
        }
        string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }
        /// <summary>
        /// Skips the raise when no handler is attached, since invoking a null event would throw.
        /// </summary>
        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
