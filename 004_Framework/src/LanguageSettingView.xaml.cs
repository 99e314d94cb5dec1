using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for LanguageSettingView.xaml, the view of the LanguageSetting page
    /// </summary>
    public partial class LanguageSettingView : UserControl
    {
        /// <summary>
        /// Constructor for the LanguageSetting view
        /// </summary>
        public LanguageSettingView(LanguageSetting viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
