using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for VideoSettingView.xaml, the view of the VideoSetting page
    /// </summary>
    public partial class VideoSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the VideoSetting view
        /// </summary>
        public VideoSettingView(VideoSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
