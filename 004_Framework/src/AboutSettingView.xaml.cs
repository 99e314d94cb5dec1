using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for AboutSettingView.xaml, the view of the AboutSetting page
    /// </summary>
    public partial class AboutSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the AboutSetting view
        /// </summary>
        public AboutSettingView(AboutSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
