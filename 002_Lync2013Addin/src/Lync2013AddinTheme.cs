/*
 * Gives the add-in window a Lync 2013 look on top of ChromeHelper. It paints the pane dark, draws
 * one-pixel borders with centred black shadows, and sizes the outer border and PaneOffset from the
 * video grids. Border colours depend on two checks made at call time: whether visual styles are
 * active and whether this window is the foreground window. Calling UpdateBorderColor again is what
 * switches between the active and inactive colours. It also lays nearly invisible rectangles over
 * caption rows so a left-button press there reaches a caller-supplied drag handler.
 */
using System;
using System.Windows.Media;
using System.Windows;
using Framework;
using Microsoft.Lync.Controls;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Lync2013Addin
{
    public class Lync2013AddinTheme : ChromeHelper
    {
        #region data

        /// <summary>
        /// Queried through the native call on every read, not cached, so a change in visual styles
        /// is seen at the next colour update.
        /// </summary>
        private static bool IsThemeActive
        {
            get { return NativeMethods.NativeIsThemeActive(); }
        }

        /// <summary>
        /// True only when the current foreground window handle equals WindowHandle, that is, when
        /// this window has focus.
        /// </summary>
        private bool IsWindowOnTop
        {
            get
            {
                IntPtr foregroundWindowHandle = NativeMethods.NativeGetForegroundWindow();

                return foregroundWindowHandle.Equals(WindowHandle);
            }
        }
        #endregion

        #region constructors

        public Lync2013AddinTheme(IntPtr handle, Window window, IConfigurationDataManager configurationDataManager)
            : base(handle, window, configurationDataManager)
        {
        }
        #endregion

        #region operations

        public override void InitializePaneColor()
        {
            // Fixed dark background, RGB 8, 23, 35. The border colour is then refreshed to match
            // the current focus state.
            Windowpane.Background = new SolidColorBrush(Color.FromRgb(0x8, 0x17, 0x23)); ;
            UpdateBorderColor();
        }

        public override void SetPaneAreaBorderStyle()
        {
            SetLync2013Win7PaneBorderStyle();
        }

        /// <summary>
        /// Relative change: with PaneOffset 40 and a pane grid 30 high, the offset becomes 40 - 29
        /// = 11, and calling it twice subtracts twice.
        /// </summary>
        public override void SetPaneNoBorder()
        {
            // lets put the video control pane at the top of the window
            PaneOffset -= ((int)WindowpaneGrid.Height.Value-1);
        }

        /// <summary>
        /// Sizes come first, then colours, then the blur update, so colouring sees the final grid
        /// and border sizes.
        /// </summary>
        private void SetLync2013Win7PaneBorderStyle()
        {
            SetPaneBorderHeight();
            InitializePaneColor();
            UpdateBlurWindow();
        }

        public override void SetPaneBorderHeight()
        {
            UpdateVisibility();

            WindowBorder.BorderThickness = new Thickness(1.0);
            WindowBorderOutline.BorderThickness = new Thickness(1.0);

            var dropShadowEffectOutline = new DropShadowEffect();
            dropShadowEffectOutline.BlurRadius = dpWindowBorderOffset_;
            dropShadowEffectOutline.Color = Colors.Black;
            // Depth 0 centres the shadow under the border, giving an even glow on all four sides.
            // Each border gets its own effect instance.
            dropShadowEffectOutline.ShadowDepth = 0.0;
            WindowBorderOutline.Effect= dropShadowEffectOutline;

            var dropShadowEffectBorder = new DropShadowEffect();
            dropShadowEffectBorder.BlurRadius = dpWindowBorderOffset_;
            dropShadowEffectBorder.Color = Colors.Black;
            dropShadowEffectBorder.ShadowDepth = 0.0;
            WindowBorder.Effect= dropShadowEffectBorder;

            // A 55-pixel base grows with the video areas. For example, a VideoGrid 240 high plus a
            // VideoControlPaneBorder 40 high gives 335. The border height is added only while the
            // control pane grid is taller than 0.
            double windowBorderHeight = 55.0;

            if (VideoGrid != null)
            {
                windowBorderHeight += VideoGrid.Height.Value;
            }

            if (VideoControlPaneGrid != null)
            {
                if (VideoControlPaneGrid.Height.Value > 0.0)
                    windowBorderHeight += VideoControlPaneBorder.Height;
            }

            WindowBorder.Height = windowBorderHeight;
            Windowpane.Margin = new Thickness(1.0);

            // if video control pane
            if (VideoControlPaneGrid != null)
            {
                // With a video control pane, each grid height is truncated to int and the results
                // are added: 30 and 50.7 give 80.
                PaneOffset = ((int)WindowpaneGrid.Height.Value + (int)VideoControlPaneGrid.Height.Value);
            }
            else
            {
                // Without it, the pane grid height and dpCCBOffset_ are added first and the sum is
                // truncated.
                PaneOffset = (int)(WindowpaneGrid.Height.Value + dpCCBOffset_); // for callcard only pane
            }
        }

        /// <summary>
        /// Opaque blue (3, 109, 199) when the configured UITheme equals MICROSOFTDEFAULT, otherwise
        /// opaque black. A new brush is built on each call.
        /// </summary>
        private SolidColorBrush GetActiveTheme()
        {
            SolidColorBrush activeTheme = new SolidColorBrush();

            int theme = myConfigurationDataManager.UITheme;
            
            if (theme == (int)CustomTheme.MICROSOFTDEFAULT)
            {
                activeTheme.Color = Color.FromArgb(255, 0x03, 0x6D, 0xC7);
            }
            else
            {
                activeTheme.Color = Color.FromArgb(255, 0x00, 0x00, 0x00);
            }

            return activeTheme;
        }

        /// <summary>
        /// Without visual styles, only the video control pane border changes; the outline keeps
        /// whatever brush it already had.
        /// </summary>
        public override void UpdateActiveBorderColor()
        {
            if (IsThemeActive)
            {
                // ===============
                // OFFICE 2010 -- WIN7
                // ===============
                WindowBorderOutline.BorderBrush = GetActiveTheme();

                if (VideoControlPaneBorder != null)
                {
                    if (VideoControlPaneGrid.Height.Value > 0.0)
                        VideoControlPaneBorder.BorderBrush = SystemColors.ControlDarkDarkBrush;
                }
            }
            else
            {
                // ======
                // WIN7
                // ======
                if (VideoControlPaneBorder != null)
                {
                    if (VideoControlPaneGrid.Height.Value > 0.0)
                        VideoControlPaneBorder.BorderBrush = SystemColors.WindowBrush;
                }
            }
        }

        public override void UpdateBorderColor()
        {
            if (IsWindowOnTop)
            {
                UpdateActiveBorderColor();
            }
            else
            {
                UpdateInActiveBorderColor();
            }
        }

        // ---------------------
        // INACTIVE WINDOW BORDERS
        // ---------------------
        public override void UpdateInActiveBorderColor()
        {
            // The inactive look uses dim grey on both the outline and WindowRectangle, and lighter
            // system brushes for the control pane border.
            if (IsThemeActive)
            {
                // ===============
                // OFFICE 2010 -- WIN7
                // ===============
                WindowBorderOutline.BorderBrush = new SolidColorBrush(Colors.DimGray);
                WindowRectangle.Stroke = new SolidColorBrush(Colors.DimGray);

                if (VideoControlPaneBorder != null)
                {
                    if (VideoControlPaneGrid.Height.Value > 0.0)
                        VideoControlPaneBorder.BorderBrush = SystemColors.ControlLightBrush;
                }
            }
            else
            {
                // ==========
                // WIN7
                // ==========
                if (VideoControlPaneBorder != null)
                {
                    if (VideoControlPaneGrid.Height.Value > 0.0)
                        VideoControlPaneBorder.BorderBrush = SystemColors.WindowBrush;
                }
            }
        }

        // this function will handle making grabbable areas
        public void PaintDraggingAreaCallControlBar(Panel area, RowDefinition row, MouseButtonEventHandler handler, int numButtons = 3)
        {
            // clear the drag area
            area.Children.Clear();

            // set the height to the height of the area
            row.Height = new GridLength(SystemParameters.IconHeight);

            // create the rectangle
            Rectangle rectangle = new Rectangle();

            // A fill is needed because a Rectangle without Fill is not hit-tested inside. Opacity
            // 0.01 keeps it practically invisible but still clickable.
            rectangle.Fill = Brushes.LightGray;
            // If IconWidth were 32 and the vertical resize border 4, then with three buttons the
            // margins are Left 32 and Right 96 - 4 = 92, leaving those edges free for the window's
            // buttons.
            rectangle.Margin = new Thickness
            {
                Left = SystemParameters.IconWidth,
                Top = 0,
                Right = SystemParameters.IconWidth * numButtons - SystemParameters.ResizeFrameVerticalBorderWidth,
                Bottom = 0
            };

            // Clearing the area first removes rectangles from earlier calls, so repeated painting
            // does not stack overlapping handlers.
            rectangle.MouseLeftButtonDown += new MouseButtonEventHandler(handler.Invoke);
            rectangle.Opacity = .01;
            area.Children.Add(rectangle);
        }

        /// <summary>
        /// Makes the row a caption plus a resize border high and fills it with two drag rectangles.
        /// The first spans from past the small icon to three icon widths short of the right edge.
        /// The second is inset only by the vertical resize border.
        /// </summary>
        public void PaintDraggingAreaUserOptions(Panel area, RowDefinition row, MouseButtonEventHandler handler)
        {
            // clear the drag area
            area.Children.Clear();
             
            // set the height to the height of the area
            row.Height = new GridLength(SystemParameters.WindowCaptionHeight + SystemParameters.ResizeFrameHorizontalBorderHeight);
            
            // create the rectangle
            Rectangle rectangle = new Rectangle();

            rectangle.Fill = Brushes.LightGray;
            rectangle.Margin = new Thickness
            {
                Left = SystemParameters.SmallIconWidth + SystemParameters.ResizeFrameHorizontalBorderHeight,
                Top = 0,
                Right = SystemParameters.IconWidth * 3,
                Bottom = 0
            };

            rectangle.MouseLeftButtonDown += new MouseButtonEventHandler(handler.Invoke);
            rectangle.Opacity = .01;
            area.Children.Add(rectangle);

            Rectangle rectangleTop = new Rectangle();

            rectangleTop.Fill = Brushes.LightGray;
            // Its height is the row height minus this top margin: WindowCaptionHeight -
            // SmallCaptionHeight + 3, so it is a thin strip along the bottom of the row.
            rectangleTop.Margin = new Thickness
            {
                Left = SystemParameters.ResizeFrameVerticalBorderWidth,
                Top = SystemParameters.SmallCaptionHeight + SystemParameters.ResizeFrameHorizontalBorderHeight - 3, // for whatever reason, 3px high with outline and shadow
                Right = SystemParameters.ResizeFrameVerticalBorderWidth,
                Bottom = 0
            };

            // Both rectangles call the same handler, so a press on either starts the same drag.
            rectangleTop.MouseLeftButtonDown += new MouseButtonEventHandler(handler.Invoke);
            rectangleTop.Opacity = .01;
            area.Children.Add(rectangleTop);
        }

        #endregion
    }
}
