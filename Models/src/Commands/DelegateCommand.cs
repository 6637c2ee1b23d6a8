/*
 * Wraps two assignable delegates as an ICommand, so the creator supplies both the command's action
 * and its enabled check.
 */
using System;
using System.Windows.Input;

namespace Models.Commands
{
    public class DelegateCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            // With no predicate assigned, the command always reports itself as executable.
            if (CanExecuteFunc == null)
            {
                return true;
            }
            return CanExecuteFunc(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // With no action assigned, Execute quietly does nothing instead of throwing.
            if (ExecuteAction == null)
            {
                return;
            }
            ExecuteAction(parameter);
        }


        public DelegateCommand()
        {

        }

        public DelegateCommand(Action<Object> _ExecuteAction)
        {
            ExecuteAction = _ExecuteAction;
        }

        /// <summary>
        /// Both delegates can be set or replaced after construction, and each receives the command
        /// parameter unchanged.
        /// </summary>
        public Action<Object> ExecuteAction { get; set; }
        public Func<object, bool> CanExecuteFunc { get; set; }

    }


}
