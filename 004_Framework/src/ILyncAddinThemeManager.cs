/*
 * Holds the WPF parts of a window, namely the window itself, borders, a rectangle, canvases, row
 * definitions and the native handle, and applies border, pane, blur and glass styling to them. The
 * properties expose the same element kinds that the two initialize methods accept.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Framework
{
    public interface ILyncAddinThemeManager 
    {
        void InitializeIMWinVideoComponents(Canvas videoControlPane, Border videoControlPaneBorder, RowDefinition videoControlPaneGrid, RowDefinition videoGrid);
        void InitializePaneColor();
        void InitializeWinComponents(Border borderOutline, Border border, Rectangle rect, Canvas pane, RowDefinition paneGrid);
        /// <summary>
        /// IsGlassEnabled can be set directly and also refreshed by UpdateIsGlassEnabled;
        /// PaneOffset is a plain integer.
        /// </summary>
        bool IsGlassEnabled { get; set; }
        int PaneOffset { get; set; }

        void SetPaneAreaBorderStyle();
        void SetPaneBorderHeight();
        void SetPaneNoBorder();
        void UpdateActiveBorderColor();
        void UpdateInActiveBorderColor();
        void UpdateBlurWindow();
        void UpdateBorderColor();
        void UpdateIsGlassEnabled();

        Canvas VideoControlPane { get; set; }
        Border VideoControlPaneBorder { get; set; }
        RowDefinition VideoControlPaneGrid { get; set; }
        RowDefinition VideoGrid { get; set; }
        Window Window { get; set; }
        Border WindowBorder { get; set; }
        Border WindowBorderOutline { get; set; }
        IntPtr WindowHandle { get; set; }
        Canvas Windowpane { get; set; }
        RowDefinition WindowpaneGrid { get; set; }
        Rectangle WindowRectangle { get; set; }
    }
}
