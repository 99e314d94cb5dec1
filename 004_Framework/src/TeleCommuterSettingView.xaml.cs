using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for TeleCommuterSettingView.xaml, the view of the TeleCommuterSetting page
    /// </summary>
    public partial class TeleCommuterSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the TeleCommuterSetting view
        /// </summary>
        public TeleCommuterSettingView(TeleCommuterSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
