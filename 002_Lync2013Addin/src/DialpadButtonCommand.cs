/*
 * Routes dial pad button presses from WPF command bindings to the view model's KeyPadClick,
 * passing the command parameter through unchanged; CanExecute always returns true.
 */
using System;
using System.Windows.Input;

namespace Lync2013Addin {
    public class DialpadButtonCommand : ICommand {
        public event EventHandler CanExecuteChanged;

        private readonly DialpadPanelViewModel viewModel;

        public DialpadButtonCommand(DialpadPanelViewModel vm) {
            viewModel = vm;
        }

        public bool CanExecute(object parameter) {
            return true;
        }

        public void Execute(object parameter) {
            viewModel.KeyPadClick(parameter);
        }
    }
}
