/*
 * A combo box that returns a null automation peer, so UI Automation gets no peer for it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;


namespace Framework
{
    public class NoAutomationComboBox : ComboBox
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        { return null; }
    }
}
