using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Framework
{
    /// <summary>
    /// This class contains pure UI Level functions for manipulating GUI elements in the ARC Admin tool
    /// </summary>
    public class GUICommonFunc
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private GUICommonFunc() { }

        /// <summary>
        /// Set font information on a tool tip
        /// </summary>
        /// <param name="toolTip">The tool tip to format</param>
        public static void SetFontInformationOnToolTip(System.Windows.Controls.ToolTip toolTip)
        {
            toolTip.FontFamily = GUIConstants.FontFamily;
            toolTip.FontSize = 11d;
            toolTip.FontStyle = GUIConstants.FontStyle;
        }
    }
}
