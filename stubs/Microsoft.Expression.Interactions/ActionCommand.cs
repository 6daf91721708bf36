// Stand-in for the Blend SDK's ActionCommand (Microsoft.Expression.Interactions): an ICommand that
// runs the action it was built with and can always execute.
using System;
using System.Windows.Input;

namespace Microsoft.Expression.Interactivity.Core
{
    public sealed class ActionCommand : ICommand
    {
        private readonly Action action;

        public ActionCommand(Action action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            action();
        }
    }
}
