using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for GeneralSettingView.xaml, the view of the GeneralSetting page
    /// </summary>
    public partial class GeneralSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the GeneralSetting view
        /// </summary>
        public GeneralSettingView(GeneralSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
