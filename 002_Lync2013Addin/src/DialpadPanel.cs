/*
 * Builds a dial pad entirely in code and connects it to two view models. DialpadPanel lays out a
 * number row above a 4 by 3 key grid. It binds by name to the NumberText, KeyCommand and
 * ClearCommand of DialpadPanelViewModel, which keeps the number and raises PropertyChanged, so
 * typing and clicking stay in step. ComBarDialpadWindowViewModel reads that number when a call or
 * video call is made and remembers it for redial. It then hands a tel: URI to the request manager
 * or the controller and closes the dial pad.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace LyncCommunicatorAddin.DialpadPanel
{
    /// <summary>
    /// The dial pad of the communicator bar's dial pad window: the number typed or clicked, the keys 0-9, * and #, and a clear
    /// button; it works on a Lync2013Addin.DialpadPanelViewModel (its DataContext).
    /// </summary>
    public class DialpadPanel : UserControl
    {
        /// <summary>
        /// Ordered row by row for the 3-column grid, giving 1 2 3 / 4 5 6 / 7 8 9 / * 0 #; each
        /// string is both the button label and its command parameter.
        /// </summary>
        private static readonly string[] Keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "*", "0", "#" };

        public DialpadPanel()
        {
            DockPanel layout = new DockPanel();

            DockPanel numberRow = new DockPanel();
            // The clear button is added before the text box, so it docks right and the text box,
            // as the last child, fills the rest of the row.
            Button clearButton = new Button { Content = "\u2715", Width = 24 };
            clearButton.SetBinding(Button.CommandProperty, new Binding("ClearCommand"));
            DockPanel.SetDock(clearButton, Dock.Right);
            numberRow.Children.Add(clearButton);
            NoAutomationTextBox numberText = new NoAutomationTextBox();
            // TwoWay with the PropertyChanged trigger: every keystroke writes NumberText at once,
            // and key clicks that change NumberText flow back into the box.
            numberText.SetBinding(TextBox.TextProperty, new Binding("NumberText") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            numberRow.Children.Add(numberText);
            DockPanel.SetDock(numberRow, Dock.Top);
            layout.Children.Add(numberRow);

            // Added last to the outer DockPanel, so the grid fills the space below the number row.
            UniformGrid keys = new UniformGrid { Rows = 4, Columns = 3 };
            foreach (string key in Keys)
            {
                Button keyButton = new Button { Content = key, CommandParameter = key };
                // Resolved against the DataContext; with the parameterless constructor the
                // commands stay unbound until a DataContext is set or inherited.
                keyButton.SetBinding(Button.CommandProperty, new Binding("KeyCommand"));
                keys.Children.Add(keyButton);
            }
            layout.Children.Add(keys);

            Content = layout;
        }

        public DialpadPanel(Lync2013Addin.DialpadPanelViewModel viewModel)
            : this()
        {
            DataContext = viewModel;
        }

        /// <summary>
        /// Returning null gives the panel itself no automation peer for UI Automation clients.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return null;
        }
    }
}

namespace Lync2013Addin
{
    /// <summary>
    /// View model of the dial pad panel: the number being dialled.
    /// </summary>
    public class DialpadPanelViewModel : INotifyPropertyChanged
    {
        private const string LOGTAG = "DialpadPanelViewModel: ";

        /// <summary>
        /// Never null, because the setter turns null into an empty string, so KeyPadClick can
        /// append without a check.
        /// </summary>
        private string numberText = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public DialpadPanelViewModel(IBootstrapper bootstrapper)
        {
            KeyCommand = new DialpadButtonCommand(this);
            ClearCommand = new ClearNumberTextCommand(this);
        }

        public ICommand KeyCommand { get; private set; }

        public ICommand ClearCommand { get; private set; }

        /// <summary>
        /// The number typed or clicked
        /// </summary>
        public string NumberText
        {
            get { return numberText; }
            set
            {
                // Example: setting null stores "" and still raises PropertyChanged.
                numberText = value ?? string.Empty;
                OnPropertyChanged("NumberText");
            }
        }

        /// <summary>
        /// A key of the pad was clicked: its digit is added to the number
        /// </summary>
        public void KeyPadClick(object parameter)
        {
            // Non-string or empty parameters are ignored. Example: NumberText "12" with key "#"
            // gives "12#", and the setter's PropertyChanged updates the bound text box.
            string key = parameter as string;
            if (!string.IsNullOrEmpty(key))
            {
                NumberText = NumberText + key;
            }
        }

        public void ClearNumberText()
        {
            NumberText = string.Empty;
        }

        public void CleanUp()
        {
            // Drops every subscriber, so later changes notify no one.
            PropertyChanged = null;
        }

        private void OnPropertyChanged(string name)
        {
            // Copied to a local so that a subscriber removed between the null check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }

    /// <summary>
    /// View model of the communicator bar's dial pad window: calls the number of the dial pad (voice or video) and redials.
    /// </summary>
    public class ComBarDialpadWindowViewModel : LyncAddin.ComBarDialpadWindowViewModel, INotifyPropertyChanged
    {
        private const string LOGTAG = "2013ComBarDialpadWindowViewModel: ";

        private IBootstrapper myBootstrapper;
        private DialpadPanelViewModel dpViewModel;
        /// <summary>
        /// Set by Call on every attempt that passes its checks, before dialing; it is null until
        /// the first call, so RedialCall does nothing until then.
        /// </summary>
        private string lastDialedNumber;

        public event PropertyChangedEventHandler PropertyChanged;

        public ComBarDialpadWindowViewModel(IBootstrapper bootstrapper, DialpadPanelViewModel dpViewModel)
        {
            myBootstrapper = bootstrapper;
            this.dpViewModel = dpViewModel;
            MakeCallCommand = new DialpadCommand(MakeCall);
            RedialCommand = new DialpadCommand(RedialCall);
            MakeVideoCallCommand = new LyncAddin.DialpadMakeVideoCallCommand(this);
            CloseCommand = new LyncAddin.DialpadCloseCommand(this);
        }

        public Window DialpadWindow { get; set; }

        public ICommand MakeCallCommand { get; private set; }

        public ICommand MakeVideoCallCommand { get; private set; }

        public ICommand RedialCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }

        /// <summary>
        /// Whether a video call can be made (the video button's look)
        /// </summary>
        public bool VideoCallEnabled
        {
            // False whenever the bootstrapper or its VideoManager is null, as after CleanUp.
            get { return myBootstrapper != null && myBootstrapper.VideoManager != null && myBootstrapper.VideoManager.VideoEnabled; }
        }

        public override void MakeCall()
        {
            Call(dpViewModel.NumberText, false);
        }

        public override void MakeVideoCall()
        {
            Call(dpViewModel.NumberText, true);
        }

        public override void RedialCall()
        {
            Call(lastDialedNumber, false);
        }

        /// <summary>
        /// The video may have been switched on or off since the window was shown
        /// </summary>
        public void RefreshVideoImage()
        {
            // Raising PropertyChanged for VideoCallEnabled makes bindings read the getter again.
            OnPropertyChanged("VideoCallEnabled");
        }

        /// <summary>
        /// Afterwards RedialCall returns at Call's bootstrapper check.
        /// </summary>
        public void CleanUp()
        {
            DialpadWindow = null;
            dpViewModel = null;
            myBootstrapper = null;
        }

        private void Call(string number, bool video)
        {
            // An empty number or a released view model ends here, without changing
            // lastDialedNumber or closing the dial pad.
            if (string.IsNullOrEmpty(number) || myBootstrapper == null)
            {
                return;
            }
            lastDialedNumber = number;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + (video ? "Video call " : "Call ") + number);
            if (video)
            {
                // Video calls go through the controller with its flag set to true; example: number
                // 555 is passed as "tel:555".
                LyncAddin.Controller.Instance.HandleRightClickConversation("tel:" + number, true);
            }
            else
            {
                // Voice calls go to the request manager as a tel URI built the same way.
                myBootstrapper.ExtRequestManager.HandleTelURIRequest("tel:" + number);
            }
            // The dial pad closes only after a call was attempted.
            CloseDialpad();
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// A button of the dial pad window
        /// </summary>
        private class DialpadCommand : ICommand
        {
            private readonly Action action;

            public event EventHandler CanExecuteChanged;

            public DialpadCommand(Action action)
            {
                this.action = action;
            }

            /// <summary>
            /// Always true, so bound buttons stay enabled even with an empty number; Call then
            /// ignores the click.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // Runs the method given at construction, MakeCall or RedialCall here; the command
                // parameter is ignored.
                action();
            }
        }
    }
}
