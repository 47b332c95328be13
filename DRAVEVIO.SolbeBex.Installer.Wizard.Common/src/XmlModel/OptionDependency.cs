/*
 * Holds a dependency's name, id and version as bindable properties. Each setter stores its value
 * and then raises PropertyChanged with that property's name, so a bound view refreshes.
 */
using System;
using System.ComponentModel;

namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel
{
    public sealed class OptionDependency : INotifyPropertyChanged
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("Id"); }
        }

        private string _version;
        public string Version
        {
            get { return _version; }
            set { _version = value; OnPropertyChanged("Version"); }
        }

        /// <summary>
        /// Raises the event only when a handler is attached. Setters call it even when the new
        /// value equals the old one.
        /// </summary>
        private void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
   }
}
