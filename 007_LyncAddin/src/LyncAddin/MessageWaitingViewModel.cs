/*
 * Supplies WPF binding helpers for a message-waiting view. A one-way converter turns a
 * MessageWaitingImageType state into the matching image from the bootstrapper's image store. A
 * command forwards button clicks to MessageWaitingViewModel and reports whether it can run through
 * the view model's CanCallVoicemail.
 */
using System;
using System.Windows.Data;
using System.Windows.Input;
using Framework;

namespace LyncAddin
{
    public class MessageWaitingImageConverter : IValueConverter
    {
        private readonly IImageStore imageStore;

        /// <summary>
        /// The store reference is read once here, so the bootstrapper's ImageStore must be ready
        /// before the converter is built.
        /// </summary>
        public MessageWaitingImageConverter(IBootstrapper bootstrapper)
        {
            imageStore = bootstrapper.ImageStore;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing cast: a null value or a value of another type throws here instead of
            // reaching the default image.
            var typedValue = (MessageWaitingImageType)value;

            System.Windows.Media.ImageSource retValue = null;
            switch (typedValue)
            {
                // The disabled state reuses the idle no-message image, so a disabled indicator
                // looks the same as having no messages.
                case MessageWaitingImageType.MessageWaitingDisabled:
                    retValue = imageStore.NoMessageWaitingIdleImage;
                    break;
                case MessageWaitingImageType.MessageWaitingIdle:
                    retValue = imageStore.MessageWaitingIdleImage;
                    break;
                case MessageWaitingImageType.MessageWaitingMouseOver:
                    retValue = imageStore.MessageWaitingMouseOverImage;
                    break;
                case MessageWaitingImageType.MessageWaitingMouseDown:
                    retValue = imageStore.MessageWaitingMouseDownImage;
                    break;
                case MessageWaitingImageType.NoMessageWaitingIdle:
                    retValue = imageStore.NoMessageWaitingIdleImage;
                    break;
                case MessageWaitingImageType.NoMessageWaitingMouseOver:
                    retValue = imageStore.NoMessageWaitingMouseOverImage;
                    break;
                case MessageWaitingImageType.NoMessageWaitingMouseDown:
                    retValue = imageStore.NoMessageWaitingMouseDownImage;
                    break;
                // Unlisted enum values, such as an arbitrary integer cast to the enum, fall back
                // to the idle no-message image.
                default:
                    retValue = imageStore.NoMessageWaitingIdleImage;
                    break;
            }

            return retValue;
        }

        /// <summary>
        /// Converting an image back to a state is not supported, so bindings using this converter
        /// must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }

    public class CallVoicemailCommand : ICommand
    {
        private readonly MessageWaitingViewModel viewModel;

        public CallVoicemailCommand(MessageWaitingViewModel vm)
        {
            this.viewModel = vm;
        }

        public event EventHandler CanExecuteChanged = null;

        public bool CanExecute(object parameter)
        {
            return viewModel.CanCallVoicemail();
        }

        public void Execute(object parameter)
        {
            viewModel.CallVoicemail();
        }

        /// <summary>
        /// Call this after anything that changes CanCallVoicemail's answer, because bound controls
        /// only re-query CanExecute when this event fires.
        /// </summary>
        public void InvokeCanExecuteChangedHandlers()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, null);
            }
        }
    }
}
