/*
 * Wires a WPF button to a dialpad view model. The constructor stores the button, lets the subclass
 * build the view model, then creates the image converter. CreateBinding initializes the view model
 * and binds the button content, command and tooltip to it. It also subscribes mouse handlers that
 * forward hover and press states while the dialpad is not active. RemoveBinding undoes this and
 * drops every reference, so the binder cannot be bound again afterward.
 */
namespace LyncAddin
{
    using System.Windows.Input;
    using System;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows;
    using Framework;

    public abstract class CBDialpadViewBinder
    {
        protected Button DpButton { get; set; }//Lync
        protected CBDialpadViewModel ViewModel { get; set; }	
        public CBDialpadImageConverter ImageConverter { get; set; }

        /// <summary>
        /// The button is stored before CreateViewModel runs, so a subclass may use it there. The
        /// subclass must assign ViewModel, because CreateBinding and the mouse handlers use it
        /// without a null check.
        /// </summary>
        protected CBDialpadViewBinder(IBootstrapper bootstrapper, Button button)
        {
            DpButton = button;
            CreateViewModel(bootstrapper);
            ImageConverter = new CBDialpadImageConverter(bootstrapper);
        }

        protected abstract void CreateViewModel(IBootstrapper bootstrapper);

        protected ICommand ButtonCommand()
        {
            return ViewModel.InvokeDialpadCommand;
        }		

        public virtual void CreateBinding()
        {
            ViewModel.Initialize();

            Binding buttonImageBinding = new Binding("ContentImage");
            buttonImageBinding.Source = ViewModel;
            buttonImageBinding.Mode = BindingMode.OneWay;
            buttonImageBinding.Converter = ImageConverter;
            // The converter turns the view model's ContentImage into the button's content. OneWay
            // means the button never writes a value back.
            DpButton.SetBinding(ContentControl.ContentProperty, buttonImageBinding);

            //component command binding
            DpButton.Command = ButtonCommand();

            //tooltip binding
            Binding tooltipBinding = new Binding("ToolTipContent");
            // The button's ToolTip must already hold a ToolTip instance, or the cast and
            // SetBinding below fail.
            tooltipBinding.Source = ViewModel;
            tooltipBinding.Mode = BindingMode.OneWay;
            ((ToolTip)DpButton.ToolTip).SetBinding(ContentControl.ContentProperty, tooltipBinding);

            //input event attach
            DpButton.MouseEnter += new System.Windows.Input.MouseEventHandler(DpButton_MouseEnter);
            DpButton.MouseLeave += new System.Windows.Input.MouseEventHandler(DpButton_MouseLeave);
            // Preview events are used because the Button marks left-button down and up events as
            // handled during its own click processing, so the bubbling versions would not reach
            // these handlers.
            DpButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(DpButton_MousePressed);
            DpButton.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(DpButton_MouseReleased);
            
        }

        /// <summary>
        /// Unsubscribing with new delegate instances works because delegates compare equal by
        /// target and method. After this runs, DpButton and ViewModel are null, so a later
        /// CreateBinding or mouse handler would throw.
        /// </summary>
        public virtual void RemoveBinding()
        {
            //unbind
            BindingOperations.ClearAllBindings(DpButton);
            
			//unhook events
			DpButton.MouseEnter -= new System.Windows.Input.MouseEventHandler(DpButton_MouseEnter);
			DpButton.MouseLeave -= new System.Windows.Input.MouseEventHandler(DpButton_MouseLeave);
			DpButton.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(DpButton_MousePressed);
			DpButton.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(DpButton_MouseReleased);
			
            //break references
            DpButton.Command = null;
            DpButton = null;
            if (ViewModel != null)
            {
                ViewModel.CleanUp();
            }
            ViewModel = null;
            ImageConverter = null;
        }


        //input event handlers
        private void DpButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Mouse states are forwarded only while DpActive is false, so the view model receives
            // no hover or press changes while the dialpad is active.
            if (!ViewModel.DpActive)
            {
                ViewModel.MouseInputChanged(MouseEventInput.Idle);
            }
        }


        private void DpButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!ViewModel.DpActive)
            {
                ViewModel.MouseInputChanged(MouseEventInput.MouseOver);
            }
        }

        private void DpButton_MousePressed(object sender, MouseButtonEventArgs e)
        {
			
            if (!ViewModel.DpActive)
            {
                ViewModel.MouseInputChanged(MouseEventInput.MousePressed);
            }						
						
        }

        private void DpButton_MouseReleased(object sender, MouseButtonEventArgs e)
        {
            if (!ViewModel.DpActive)
            {
                // A release maps back to MouseOver, the state a press begins from, rather than
                // Idle.
                ViewModel.MouseInputChanged(MouseEventInput.MouseOver);
            }
        }

        /// <summary>
        /// This forwards only when DpActive is already true; when it is false, the call does
        /// nothing.
        /// </summary>
        public void ActivateDialpad()
        {
            if (ViewModel.DpActive)
            {
                ViewModel.ActivateDialpad();
            }
        }
    }
}
