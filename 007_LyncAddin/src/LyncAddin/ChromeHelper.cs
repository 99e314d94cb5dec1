using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Framework
{
    /// <summary>
    /// Paints the frame of an add-in window that sits on a Lync window (the call control bar, the option pane): its pane,
    /// borders and the area by which it is dragged, in the colours of the active window. The window gives it its parts;
    /// a theme (e.g. Lync2013AddinTheme) overrides the painting.
    /// </summary>
    public class ChromeHelper : IDisposable
    {
        #region data

        protected const double dpWindowBorderOffset_ = 8.0;

        protected const int dpCCBOffset_ = 2;

        protected IConfigurationDataManager myConfigurationDataManager;

        protected Window myWindow;

        /// <summary>
        /// The handle of the window
        /// </summary>
        public IntPtr WindowHandle { get; protected set; }

        /// <summary>
        /// The pane of the window (the call control pane, the option settings pane)
        /// </summary>
        public Panel Windowpane { get; set; }

        /// <summary>
        /// The grid row the pane is in
        /// </summary>
        public RowDefinition WindowpaneGrid { get; set; }

        public Border WindowBorder { get; set; }

        public Border WindowBorderOutline { get; set; }

        public Rectangle WindowRectangle { get; set; }

        public RowDefinition VideoGrid { get; set; }

        public RowDefinition VideoControlPaneGrid { get; set; }

        public Border VideoControlPaneBorder { get; set; }

        /// <summary>
        /// The height the frame takes above the Lync window
        /// </summary>
        public int PaneOffset { get; set; }

        #endregion

        #region constructors

        public ChromeHelper(IntPtr handle, Window window, IConfigurationDataManager configurationDataManager)
        {
            WindowHandle = handle;
            myWindow = window;
            myConfigurationDataManager = configurationDataManager;
        }

        #endregion

        #region operations

        public virtual void InitializePaneColor()
        {
            if (Windowpane != null)
            {
                Windowpane.Background = SystemColors.ControlBrush;
            }
            UpdateBorderColor();
        }

        public virtual void SetPaneAreaBorderStyle()
        {
            SetPaneBorderHeight();
            InitializePaneColor();
            UpdateBlurWindow();
        }

        public virtual void SetPaneNoBorder()
        {
            if (WindowpaneGrid != null)
            {
                PaneOffset -= ((int)WindowpaneGrid.Height.Value - 1);
            }
        }

        /// <summary>
        /// Sets the borders and works out the height the frame takes
        /// </summary>
        public virtual void SetPaneBorderHeight()
        {
            UpdateVisibility();
            if (WindowBorder != null)
            {
                WindowBorder.BorderThickness = new Thickness(1.0);
            }
            if (WindowBorderOutline != null)
            {
                WindowBorderOutline.BorderThickness = new Thickness(1.0);
            }
            int paneHeight = WindowpaneGrid != null ? (int)WindowpaneGrid.Height.Value : 0;
            if (VideoControlPaneGrid != null)
            {
                PaneOffset = paneHeight + (int)VideoControlPaneGrid.Height.Value;
            }
            else
            {
                PaneOffset = paneHeight + dpCCBOffset_;
            }
        }

        /// <summary>
        /// Shows the video control pane only when it has a height
        /// </summary>
        protected void UpdateVisibility()
        {
            if (VideoControlPaneBorder != null && VideoControlPaneGrid != null)
            {
                VideoControlPaneBorder.Visibility = VideoControlPaneGrid.Height.Value > 0.0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public virtual void UpdateBorderColor()
        {
            if (myWindow != null && myWindow.IsActive)
            {
                UpdateActiveBorderColor();
            }
            else
            {
                UpdateInActiveBorderColor();
            }
        }

        public virtual void UpdateActiveBorderColor()
        {
            if (WindowBorderOutline != null)
            {
                WindowBorderOutline.BorderBrush = SystemColors.ActiveBorderBrush;
            }
        }

        public virtual void UpdateInActiveBorderColor()
        {
            if (WindowBorderOutline != null)
            {
                WindowBorderOutline.BorderBrush = SystemColors.InactiveBorderBrush;
            }
            if (WindowRectangle != null)
            {
                WindowRectangle.Stroke = SystemColors.InactiveBorderBrush;
            }
        }

        /// <summary>
        /// Repaints the frame after a change of size or colour
        /// </summary>
        public virtual void UpdateBlurWindow()
        {
            UpdateBorderColor();
        }

        /// <summary>
        /// Makes the area of a window that drags it: a nearly transparent rectangle over the row, leaving the buttons free
        /// </summary>
        public static void PaintDraggingArea(Panel area, RowDefinition row, MouseButtonEventHandler handler, int numButtons)
        {
            area.Children.Clear();
            row.Height = new GridLength(SystemParameters.IconHeight);

            Rectangle rectangle = new Rectangle();
            rectangle.Fill = Brushes.LightGray;
            rectangle.Margin = new Thickness
            {
                Left = SystemParameters.IconWidth,
                Top = 0,
                Right = SystemParameters.IconWidth * numButtons,
                Bottom = 0
            };
            rectangle.MouseLeftButtonDown += handler;
            rectangle.Opacity = .01;
            area.Children.Add(rectangle);
        }

        public virtual void Dispose()
        {
            Windowpane = null;
            WindowBorder = null;
            WindowBorderOutline = null;
            WindowRectangle = null;
            myWindow = null;
        }

        #endregion
    }
}
