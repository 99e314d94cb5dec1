using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for ProtocolSettingView.xaml, the view of the ProtocolSetting page
    /// </summary>
    public partial class ProtocolSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the ProtocolSetting view
        /// </summary>
        public ProtocolSettingView(ProtocolSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
