using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for SupportSettingView.xaml, the view of the SupportSetting page
    /// </summary>
    public partial class SupportSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the SupportSetting view
        /// </summary>
        public SupportSettingView(SupportSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
