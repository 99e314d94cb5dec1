using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for AudioSettingView.xaml, the view of the AudioSetting page
    /// </summary>
    public partial class AudioSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the AudioSetting view
        /// </summary>
        public AudioSettingView(AudioSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
