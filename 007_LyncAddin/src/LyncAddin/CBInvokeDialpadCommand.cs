/*
 * Exposes a dialpad view model as a WPF ICommand, with CanExecute and Execute each passing
 * straight to the view model, so enablement and action logic both live there.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace LyncAddin
{
    public class CBInvokeDialpadCommand : ICommand
    {
        private readonly CBDialpadViewModel viewModel;
        private Button dpButton;

        public event EventHandler CanExecuteChanged;

        public CBInvokeDialpadCommand(CBDialpadViewModel vm, Button dpButton)
        {
            this.viewModel = vm;
            this.dpButton = dpButton;
        }

        public bool CanExecute(object parameter)
        {
            // Bound WPF controls read this result again only when CanExecuteChanged is raised.
            return viewModel.CanInvokeDialpad();
        }

        public void Execute(object parameter)
        {
            viewModel.InvokeDialpad();
        }
    }
}
