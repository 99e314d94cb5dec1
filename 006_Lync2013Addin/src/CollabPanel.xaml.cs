/*
 * Code-behind for the collaboration panel user control; it loads the XAML layout and returns no
 * automation peer, so UI Automation gets none for it.
 */
using System.Windows.Controls;


namespace Lync2013Addin
{
    /// <summary>
    /// Interaction logic for CollabPanel.xaml
    /// </summary>
    public partial class CollabPanel : UserControl
    {
        public CollabPanel()
        {
            InitializeComponent();
        }

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return null;
        }
    }



}
