using Microsoft.Lync.Model.Device;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Lync2013Addin
{
    /// <summary>
    /// Interaction logic for AudioPanel.xaml
    /// </summary>
    public partial class AudioPanel : UserControl
    {
        public AudioPanel()
        {
            // Loads the layout from AudioPanel.xaml; named elements exist only after this call.
            InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // With no automation peer, UI Automation clients such as screen readers cannot see
            // this panel.
            return null;
        }
    }
}
