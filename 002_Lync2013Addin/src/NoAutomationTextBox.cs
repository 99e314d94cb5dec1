using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;


namespace Framework
{
    /// <summary>
    /// A text box that UI Automation does not see (like NoAutomationComboBox), used for the dial pad's number.
    /// </summary>
    public class NoAutomationTextBox : TextBox
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        { return null; }
    }
}
