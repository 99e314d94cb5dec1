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
    }
}
