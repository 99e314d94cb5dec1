/*
 * Code-behind for a XAML user control that loads its markup and supplies no UI Automation peer.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace Lync2013Addin{
    public partial class VideoPanel : UserControl{
        #region Constructor/Destructor

        public VideoPanel(){
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returning null means the control creates no automation peer.
        /// </summary>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer(){
            return null;
        }
        
        #endregion
    }
}
