using System;
using System.Diagnostics;
using System.Windows.Input;
namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework {
    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand {

        #region Fields

        /// <summary>
        /// Exactly one of _execute and _executeNoParam is set, depending on which constructor ran.
        /// </summary>
        readonly Action<object> _execute;
        readonly Action _executeNoParam;
        readonly Func<bool> _canExecute;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Create a command and can always execute.
        /// </summary>
        /// <param name="execute"></param>
        public RelayCommand(Action<object> execute)
            : this(execute, null) {
        }

        /// <summary>
        /// Create a command and can always execute.
        /// </summary>
        /// <param name="execute"></param>
        public RelayCommand(Action execute)
            : this(execute, null) {
        }


        /// <summary>
        /// Create a command and define condition under which it is allowed to execute.
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public RelayCommand(Action<object> execute, Func<bool> canExecute) {
            // A null action is rejected here, so Execute never has to check for it.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Create a command and define condition under which it is allowed to execute.
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public RelayCommand(Action execute, Func<bool> canExecute) {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _executeNoParam = execute;
            _canExecute = canExecute;
        }

        #endregion // Constructors

        #region ICommand Members

        [DebuggerStepThrough]
        public bool CanExecute(object parameter) {
            // Without a condition the command is always enabled.
            return _canExecute == null ||  _canExecute();
        }

        /// <summary>
        /// Handlers are passed to WPF's CommandManager, which raises RequerySuggested on input and
        /// focus changes. Bound controls then re-query CanExecute without this command raising
        /// anything itself.
        /// </summary>
        public event EventHandler CanExecuteChanged {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter) {
            // The parameterized action takes precedence. The no-parameter form drops the
            // parameter.
            if (_execute != null) {
                _execute(parameter);
            } else {
                _executeNoParam();
            }
        }

        /// <summary>
        /// Calls the parameterless action directly; only the Action constructors set it.
        /// </summary>
        public void Execute() {
            _executeNoParam();
        }

        #endregion // ICommand Members
    }

    /// <summary>
    /// Create a typed specialization of RelayCommand
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class RelayCommand<T> : ICommand {
        /// <summary>
        /// Typed variant: both delegates receive the command parameter cast to T.
        /// </summary>
        readonly Action<T> _execute = null;
        readonly Predicate<T> _canExecute = null;

        #region Constructors

        public RelayCommand(Action<T> execute)
            : this(execute, null) {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute) {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members

        [DebuggerStepThrough]
        public bool CanExecute(object parameter) {
            // The cast throws InvalidCastException for a parameter of another type, and
            // NullReferenceException for null when T is a value type.
            return _canExecute == null || _canExecute((T)parameter);
        }

        public event EventHandler CanExecuteChanged {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter) {
            // Same cast and same exceptions as in CanExecute.
            _execute((T)parameter);
        }

        #endregion // ICommand Members
    }

}
