/*
 * Holds a dependency's name, id and version as strings and raises PropertyChanged with the
 * property's name on every assignment, so bound views can refresh. No equality check is made, so
 * assigning the same value notifies again.
 */
using System;
using System.ComponentModel;

namespace DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel
{
    public sealed class OptionDependency : INotifyPropertyChanged
    {
        string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }
        string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("Id"); }
        }
        string _version;
        public string Version
        {
            get { return _version; }
            set { _version = value; OnPropertyChanged("Version"); }
        }
        /// <summary>
        /// Checks for subscribers first, because invoking an event with no handlers attached would
        /// throw NullReferenceException.
        /// </summary>
        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangedEventHandler PropertyChanged;

    }
}
