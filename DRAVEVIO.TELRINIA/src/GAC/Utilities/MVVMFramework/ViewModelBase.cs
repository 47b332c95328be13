using System;
using System.ComponentModel;
using System.Diagnostics;
namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework {

    /// <summary>
    /// Represents the base class for view models. 
    /// From http://msdn.microsoft.com/en-us/magazine/dd419663.aspx#id0090030
    /// 
    /// When any property changes, this base class determine the flag IsChanged needed to
    /// be set. The flag IsChanged will be finally examined by VisObjectPageCurrentItemViewModel.CanOk()
    /// to determine whether or not we need to it the function OnOk(). This way we can avoid complex
    /// and frequent firering of PropertyChanged events and subscription of this events from @a bunch of
    /// places.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IChangeTracking {

        #region Fields

        /// <summary>
        /// Event handler to show a message box
        /// </summary>
        public event ShowMessageBoxEventHandler ShowMessageBoxEvent;

        /// <summary>
        /// Becomes true on any PropertyChanged raised by this object except for IsChanged itself. AcceptChanges is the only
        /// place that sets it to false.
        /// </summary>
        private bool _isChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the user-friendly name of this object.
        /// Child classes can set this property to a new value,
        /// or override it to determine the value on-demand.
        /// </summary>
        public virtual string DisplayName { get; protected set; }

        public bool IsChanged {
            get { return _isChanged; }
            private set {
                // OnNotifiedOfPropertyChanged ignores the IsChanged notification, so setting
                // this property does not mark the object changed again.
                if (_isChanged != value) {
                    _isChanged = value;
                    RaisePropertyChanged("IsChanged");
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The object subscribes to its own event, so every RaisePropertyChanged other than for IsChanged marks it changed.
        /// This also keeps PropertyChanged non-null from construction on.
        /// </summary>
        protected ViewModelBase() {
            PropertyChanged += OnNotifiedOfPropertyChanged;
        }

        #endregion

        #region IChangeTracking

        private void OnNotifiedOfPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName != "IsChanged")
                IsChanged = true;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void RaisePropertyChanged(string propertyName) {
            // The check avoids a NullReferenceException when no handler is attached.
            if (PropertyChanged != null) {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }
        #endregion // INotifyPropertyChanged Members

        #region Debugging Aides

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This 
        /// method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName) {
            // Verify that the property name matches a real, 
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null) {
                // When ThrowOnInvalidPropertyName is false, the message is built and then dropped.
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might 
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion // Debugging Aides

        #region Message Box

        /// <summary>
        /// Raises the show message box event.
        /// </summary>
        /// <param name="message">The message.</param>
        protected virtual MessageBoxEventArgs RaiseShowMessageBoxEvent(string message) {
            // A handler answers by setting DialogResult on this same args object, which is
            // returned. With no subscriber, DialogResult stays None.
            MessageBoxEventArgs args = new MessageBoxEventArgs { Message = message };
            ShowMessageBoxEvent?.Invoke(args);
            return args;
        }
        #endregion

        #region IChangeTracking Members

        public void AcceptChanges() {
            IsChanged = false;
        }

        #endregion
    }
}
