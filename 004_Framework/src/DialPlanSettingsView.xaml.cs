using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for DialPlanSettingsView.xaml, the view of the DialPlanSettings page
    /// </summary>
    public partial class DialPlanSettingsView : UserControl
    {
        /// <summary>
        /// Constructor for the DialPlanSettings view
        /// </summary>
        public DialPlanSettingsView(DialPlanSettings viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
