/*
 * WPF window that hosts a dialpad panel. The window and its nested panel are bound to separate
 * view models. The user can drag the window by its top bar, and a close request is passed to the
 * window's view model instead of closing the window.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Galdevia.UCA.Logger;
using LyncCommunicatorAddin.DialpadPanel;
using LyncCommunicatorAddin.CommunicatorBarDialpad;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// Interaction logic for ComBarDialpadWindow.xaml
    /// </summary>
    public partial class ComBarDialpadWindow : Window {
        private const string LOGTAG = "ComBarDialpadWindow: ";

        public ComBarDialpadWindow() {
            InitializeComponent();
        }
        public ComBarDialpadWindow(ComBarDialpadWindowViewModel viewModel, DialpadPanelViewModel dpViewModel) {
            InitializeComponent();

            DataContext = viewModel;
            // The nested panel gets its own data context, so its bindings resolve against the
            // dialpad view model and not the window's.
            DialpadPanel.DataContext = dpViewModel;
        }

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer() {
            return null;
        }

        private void DpTopBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            try {
                // DragMove throws InvalidOperationException when the left button isn't pressed;
                // that case is logged at verbose level and not rethrown.
                DragMove();
            }
            catch (InvalidOperationException) {
                var logger = ServiceLocator.Current.GetInstance<ILogger>();
                logger.Write(TraceEventType.Verbose, LOGTAG + "Can't move dialpad window");
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e) {
            // Assumes the window was built with the two-argument constructor, so DataContext holds
            // the window view model.
            ComBarDialpadWindowViewModel viewModel = (ComBarDialpadWindowViewModel)DataContext;
            viewModel.CloseDialpad();
            // Cancelling keeps WPF from closing the window, so every close request only reaches
            // CloseDialpad.
            e.Cancel = true;
        }
    }
}
