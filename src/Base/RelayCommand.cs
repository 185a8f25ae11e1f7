using System;
using System.Windows.Input;

namespace IXDEMEX.Base
{
    /// <summary>
    /// A command that runs the action it is made from. It can always execute: the buttons bind
    /// IsEnabled to the models' states instead.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            this.execute(parameter);
        }
    }
}
