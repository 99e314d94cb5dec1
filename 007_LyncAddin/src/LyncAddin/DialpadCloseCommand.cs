/*
 * A command that can always run and, when executed, asks the dialpad window view model to close
 * the dialpad. The parameter is ignored, and CanExecuteChanged is never raised.
 */
namespace LyncAddin
{
    using System;
    using System.Windows.Input;

    public class DialpadCloseCommand : ICommand
    {
        private readonly ComBarDialpadWindowViewModel viewModel; 

        public event EventHandler CanExecuteChanged;
        
        public DialpadCloseCommand(ComBarDialpadWindowViewModel vm)
        {
            viewModel = vm;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            viewModel.CloseDialpad();
        }
    }
}
