using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for CallHistorySetting.xaml, the view of the CallHistorySettingViewModel page
    /// </summary>
    public partial class CallHistorySetting : UserControl
    {
        /// <summary>
        /// Constructor for the CallHistorySettingViewModel view
        /// </summary>
        public CallHistorySetting(CallHistorySettingViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
