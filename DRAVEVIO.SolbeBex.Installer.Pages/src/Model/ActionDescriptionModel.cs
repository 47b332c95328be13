/*
 * Holds six string values for a bound view and tells listeners whenever one of them is assigned.
 * Each backing field starts as "Collapsed". Each property setter stores the new value and then
 * raises PropertyChanged with that property's name, so a listener reading the property inside its
 * handler sees the new value.
 */
using System.ComponentModel;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model
{
    public sealed class ActionDescriptionModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Every flag starts as "Collapsed" until a caller assigns another string. A getter never
        /// returns null unless null has been assigned.
        /// </summary>
        private string _updateRequired = "Collapsed";
        private string _upToDate = "Collapsed";
        private string _notInstalled = "Collapsed";
        private string _newVersion = "Collapsed";
        private string _downloaded = "Collapsed";
        private string _updateAvailable = "Collapsed";

        /// <summary>
        /// Sends the event only when at least one handler is attached, so a model with no listeners
        /// can still be assigned without a null reference.
        /// </summary>
        private void OnPropertyChanged(string prop)
        {
            if (null != PropertyChanged) PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string UpdateRequired
        {
            get
            {
                return _updateRequired;
            }
            set
            {
                // The value is stored before the event is raised, so handlers read the new value.
                // The event fires even when the same string is assigned again.
                _updateRequired = value;
                OnPropertyChanged("UpdateRequired");
            }
        }

        public string UpToDate 
        {
            get
            {
                return _upToDate;
            }
            set
            {
                _upToDate = value;
                OnPropertyChanged("UpToDate");
            }
        }

        public string NotInstalled
        {
            get
            {
                return _notInstalled;
            }
            set
            {
                _notInstalled = value;
                OnPropertyChanged("NotInstalled");
            }
        }

        public string NewVersion
        {
            get
            {
                return _newVersion;
            }
            set
            {
                _newVersion = value;
                OnPropertyChanged("NewVersion");
            }
        }

        public string Downloaded
        {
            get
            {
                return _downloaded;
            }
            set
            {
                _downloaded = value;
                OnPropertyChanged("Downloaded");
            }
        }

        public string UpdateAvailable
        {
            get
            {
                return _updateAvailable;
            }
            set
            {
                _updateAvailable = value;
                OnPropertyChanged("UpdateAvailable");
            }
        }
    }
}
