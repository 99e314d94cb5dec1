using System.Windows.Controls;

namespace Framework
{
    /// <summary>
    /// Interaction logic for WebCollaborationView.xaml, the view of the WebCollaboration page
    /// </summary>
    public partial class WebCollaborationView : UserControl
    {
        /// <summary>
        /// Constructor for the WebCollaboration view
        /// </summary>
        public WebCollaborationView(WebCollaboration viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
