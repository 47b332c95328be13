/*
 * An ICommand that wraps a delegate taking a parameter or none, plus an optional canExecute
 * predicate. The constructor used decides which of the two execute fields is set; the other stays
 * null. CanExecuteChanged forwards to CommandManager.RequerySuggested, so WPF decides when to
 * query CanExecute again, and this class never raises the event.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework
{

    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Action _executeNoParam;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Func<bool> canExecute)
        {
            // Only a null delegate is rejected; a null canExecute means the command can always
            // execute.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _executeNoParam = execute;
            _canExecute = canExecute;
        }


        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // The command parameter is ignored by the predicate.
            return _canExecute == null ? true : _canExecute();
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // The parameter is passed on only when the command was built from an Action<object>.
            if (_execute != null)
                _execute(parameter);
            else
                _executeNoParam();
        }

        public void Execute()
        {
            // This overload needs a command built from a parameterless Action, because
            // _executeNoParam is null for the Action<object> constructors.
            _executeNoParam();
        }
    }
}
