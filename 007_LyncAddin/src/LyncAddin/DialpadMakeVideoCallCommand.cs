/*
 * Exposes the dialpad view model's video-call action as a command that bound controls can run. A
 * control only needs to call Execute, which forwards straight to MakeVideoCall.
 */
using System;
using System.Windows.Input;

namespace LyncAddin
{
    public class DialpadMakeVideoCallCommand : ICommand
    {
        private readonly ComBarDialpadWindowViewModel viewModel;

        public event EventHandler CanExecuteChanged;

        public DialpadMakeVideoCallCommand(ComBarDialpadWindowViewModel vm)
        {
            viewModel = vm;
        }

        public bool CanExecute(object parameter)
        {
            // Returns true for any parameter, so bound controls stay enabled; CanExecuteChanged is
            // never raised.
            return true;
        }

        public void Execute(object parameter)
        {
            viewModel.MakeVideoCall();
        }
    }
}
