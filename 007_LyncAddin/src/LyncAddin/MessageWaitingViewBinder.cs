/*
 * Wires a WPF button to a message-waiting view model. CreateBinding builds the view model and an
 * image converter from the bootstrapper and runs the view model's Setup. It then binds the button
 * content (through the converter) and the tooltip content one-way to view model properties, and
 * assigns the view model's voicemail command. Mouse enter, leave, press and release are forwarded
 * to the view model as idle, hover or pressed states. RemoveBinding clears the bindings, the
 * enter/leave handlers and the command, then calls Cleanup. The mouse handlers use the view model
 * that CreateBinding creates.
 */
namespace LyncAddin
{
    using Framework;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    public class MessageWaitingViewBinder
    {
        private IBootstrapper myBootstrapper;
        private Button mwiButton;
        private MessageWaitingViewModel vm;
        private MessageWaitingImageConverter imageConverter;

        public MessageWaitingViewBinder(IBootstrapper bootstrapper, Button button)
        {
            myBootstrapper = bootstrapper;
            mwiButton = button;
        }

        public void CreateBinding()
        {
            vm = new MessageWaitingViewModel(myBootstrapper);
            imageConverter = new MessageWaitingImageConverter(myBootstrapper);
            // Setup the View Model
            vm.Setup();

            // Bind to the content image. We also need to convert the current style 
            // to a Button + icon character.
            Binding mwiIconBinding = new Binding("ContentImage");
            mwiIconBinding.Source = vm;
            mwiIconBinding.Mode = BindingMode.OneWay;
            mwiIconBinding.Converter = imageConverter;
            mwiButton.SetBinding(Button.ContentProperty, mwiIconBinding);

            // Setup the command binding for the button
            mwiButton.Command = vm.CallVoicemailCommand;

            // Setup Tooltip Binding
            Binding mnwiToolTipBinding = new Binding("ToolTipContent");
            mnwiToolTipBinding.Source = vm;
            mnwiToolTipBinding.Mode = BindingMode.OneWay;
            ((ToolTip)mwiButton.ToolTip).SetBinding(ToolTip.ContentProperty, mnwiToolTipBinding);

            // Setup Preview Mouse handlers to detect button state
            mwiButton.MouseEnter += MwiButton_MouseEnter;
            mwiButton.MouseLeave += MwiButton_MouseLeave;
            // Preview (tunnelling) events are used because Button handles the bubbling left-button
            // events itself for Click and Command, so the pressed state would otherwise not be
            // seen here.
            mwiButton.PreviewMouseLeftButtonDown += MwiButton_MousePressed;
            mwiButton.PreviewMouseLeftButtonUp += MwiButton_MouseReleased;

        }

        public void RemoveBinding()
        {
            BindingOperations.ClearAllBindings(mwiButton);
            mwiButton.MouseEnter -= MwiButton_MouseEnter;
            mwiButton.MouseLeave -= MwiButton_MouseLeave;
            mwiButton.Command = null;
            // vm is only assigned by CreateBinding, so this guard lets RemoveBinding run even if
            // CreateBinding never did.
            if (vm != null)
            {
                vm.Cleanup();
            }
        }

        private void MwiButton_MouseLeave(object sender, MouseEventArgs e)
        {
            vm.MouseInputChanged(MouseEventInput.Idle);
        }

        private void MwiButton_MouseEnter(object sender, MouseEventArgs e)
        {
            vm.MouseInputChanged(MouseEventInput.MouseOver);
        }

        private void MwiButton_MousePressed(object sender, MouseButtonEventArgs e)
        {
            vm.MouseInputChanged(MouseEventInput.MousePressed);
        }

        private void MwiButton_MouseReleased(object sender, MouseButtonEventArgs e)
        { 
            // A release goes back to the hover state rather than idle; leaving the button is
            // reported separately by MouseLeave.
            vm.MouseInputChanged(MouseEventInput.MouseOver);
        }
    }
}
