using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for BossModeSettingView.xaml, the view of the BossModeSetting page
    /// </summary>
    public partial class BossModeSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the BossModeSetting view
        /// </summary>
        public BossModeSettingView(BossModeSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
