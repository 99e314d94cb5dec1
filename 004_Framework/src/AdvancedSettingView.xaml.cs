using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for AdvancedSettingView.xaml, the view of the AdvancedSetting page
    /// </summary>
    public partial class AdvancedSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the AdvancedSetting view
        /// </summary>
        public AdvancedSettingView(AdvancedSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
