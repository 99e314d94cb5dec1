using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// The video area of a call. Its DataContext is the call's VideoControlModel. One control is shared
    /// (VideoUserControlFactory) and moves between the call control bar and the full screen window.
    /// </summary>
    public partial class VideoUserControl : UserControl
    {
        private ILanguageManager myLanguageManager;

        private IConfigurationDataManager myConfigurationDataManager;

        /// <summary>
        /// Constructor for the video control
        /// </summary>
        public VideoUserControl(ILanguageManager languageManager, IConfigurationDataManager configurationDataManager)
        {
            myLanguageManager = languageManager;
            myConfigurationDataManager = configurationDataManager;
            InitializeComponent();
        }

        /// <summary>
        /// Takes the control out of the window it is in and drops its call
        /// </summary>
        public void Reset()
        {
            Panel parent = Parent as Panel;
            if (parent != null)
            {
                parent.Children.Remove(this);
            }
            else if (Parent is ContentControl)
            {
                ((ContentControl)Parent).Content = null;
            }
            DataContext = null;
        }

        /// <summary>
        /// Hands the control's video surfaces to the engine: for the local and the remote CallaLia renderer, its handle, the
        /// address of its settings entry point (NortaTo.m_pNortaToSettings), through which the engine reads the surface's size
        /// and the functions that take its frames
        /// </summary>
        public void SendVideoWindowControlRequest(IVideoManager videoManager)
        {
            videoManager.SendSetVideoWindowControlRequest(localPanel.m_pNortaToSettings.ToString(), remotePanel.m_pNortaToSettings.ToString());
        }
    }
}
