/*
 * WPF command that clears the dialpad view model's number text each time it runs; CanExecute is
 * always true, and nothing here raises CanExecuteChanged.
 */
using System;
using System.Windows.Input;

namespace Lync2013Addin
{
    public class ClearNumberTextCommand : ICommand
    {
        private readonly DialpadPanelViewModel viewModel;
        public event EventHandler CanExecuteChanged;

        public ClearNumberTextCommand(DialpadPanelViewModel vm)
        {
            viewModel = vm;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            viewModel.ClearNumberText();
        }
    }    
}
