using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// The look of the dial pad button of the communicator bar
    /// </summary>
    public enum CBDialpadImageType
    {
        AstrixActive,
        AstrixHover,
        NumbersPoundActive
    }

    /// <summary>
    /// View model of the dial pad button of the communicator bar: its image follows the mouse, its command shows the
    /// dial pad. The Lync version (Lync2013Addin.CBDialpadViewModel) says which dial pad is shown.
    /// </summary>
    public abstract class CBDialpadViewModel : INotifyPropertyChanged
    {
        private const string LOGTAG = "CBDialpadViewModel: ";

        private CBDialpadImageType contentImage = CBDialpadImageType.AstrixActive;
        private string toolTipContent;

        protected IBootstrapper myBootstrapper;

        public event PropertyChangedEventHandler PropertyChanged;

        protected CBDialpadViewModel(IBootstrapper bootstrapper, Button dpButton)
        {
            myBootstrapper = bootstrapper;
            InvokeDialpadCommand = new CBInvokeDialpadCommand(this, dpButton);
        }

        /// <summary>
        /// The command of the dial pad button
        /// </summary>
        public ICommand InvokeDialpadCommand { get; private set; }

        /// <summary>
        /// Whether the dial pad is on screen (the button then keeps its look)
        /// </summary>
        public bool DpActive { get; set; }

        public CBDialpadImageType ContentImage
        {
            get { return contentImage; }
            set
            {
                contentImage = value;
                OnPropertyChanged("ContentImage");
            }
        }

        public string ToolTipContent
        {
            get { return toolTipContent; }
            set
            {
                toolTipContent = value;
                OnPropertyChanged("ToolTipContent");
            }
        }

        public virtual void Initialize()
        {
            ContentImage = CBDialpadImageType.AstrixActive;
            ToolTipContent = myBootstrapper.LanguageManager.GetDisplayText("String_DialPadToolTip");
        }

        /// <summary>
        /// The mouse moved over, off or pressed the button
        /// </summary>
        public void MouseInputChanged(MouseEventInput input)
        {
            switch (input)
            {
                case MouseEventInput.MouseOver:
                    ContentImage = CBDialpadImageType.NumbersPoundActive;
                    break;
                case MouseEventInput.MousePressed:
                    ContentImage = CBDialpadImageType.AstrixHover;
                    break;
                default:
                    ContentImage = CBDialpadImageType.AstrixActive;
                    break;
            }
        }

        public virtual bool CanInvokeDialpad()
        {
            return true;
        }

        /// <summary>
        /// Shows the dial pad
        /// </summary>
        public abstract void InvokeDialpad();

        /// <summary>
        /// Brings the dial pad on screen to the front
        /// </summary>
        public virtual void ActivateDialpad()
        {
        }

        public virtual void CleanUp()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CleanUp");
            InvokeDialpadCommand = null;
            myBootstrapper = null;
        }

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
