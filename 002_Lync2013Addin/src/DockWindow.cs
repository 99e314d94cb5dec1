using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// The popup window that drops from a call control bar button (phone, video, collaboration): a row of tab buttons with
    /// a close button at the top, the active widget in the centre and a row of action buttons at the bottom.
    /// </summary>
    public class DockWindow : Window
    {
        private const string LOGTAG = "DockWindow: ";

        private StackPanel topPanel;
        private ContentControl centerPanel;
        private StackPanel bottomPanel;

        /// <summary>
        /// The close button at the top right; the owner gives it its template and images
        /// </summary>
        public Button WindowCloseButton { get; private set; }

        public DockWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Topmost = true;
            Background = Brushes.White;
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(1);

            DockPanel layout = new DockPanel();

            DockPanel top = new DockPanel();
            WindowCloseButton = new Button { VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 4, 4, 0) };
            DockPanel.SetDock(WindowCloseButton, Dock.Right);
            top.Children.Add(WindowCloseButton);
            topPanel = new StackPanel { Orientation = Orientation.Horizontal };
            top.Children.Add(topPanel);
            DockPanel.SetDock(top, Dock.Top);
            layout.Children.Add(top);

            bottomPanel = new StackPanel { Orientation = Orientation.Horizontal };
            DockPanel.SetDock(bottomPanel, Dock.Bottom);
            layout.Children.Add(bottomPanel);

            centerPanel = new ContentControl();
            layout.Children.Add(centerPanel);

            Content = layout;
        }

        /// <summary>
        /// Adds a (tab) button to the top row
        /// </summary>
        public void AddObjectToTopPanel(UIElement element)
        {
            Detach(element);
            topPanel.Children.Add(element);
        }

        /// <summary>
        /// Shows the element in the centre, in place of the one shown before
        /// </summary>
        public void AddObjectToCenterPanel(UIElement element)
        {
            if (centerPanel.Content != element)
            {
                Detach(element);
                centerPanel.Content = element;
            }
        }

        /// <summary>
        /// Adds an action button to the bottom row
        /// </summary>
        public void AddObjectToBottomPanel(UIElement element)
        {
            Detach(element);
            bottomPanel.Children.Add(element);
        }

        /// <summary>
        /// Places the window at the offset from the element (the button it drops from)
        /// </summary>
        public void setWindowPos(UIElement element, Point offset)
        {
            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement == null || PresentationSource.FromVisual(frameworkElement) == null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "The button is not on screen; the window keeps its place");
                return;
            }
            Utilities.SetWindowPos(this, frameworkElement, offset);
        }

        /// <summary>
        /// Empties the panels and closes the window
        /// </summary>
        public void CleanUp()
        {
            topPanel.Children.Clear();
            bottomPanel.Children.Clear();
            centerPanel.Content = null;
            Close();
        }

        /// <summary>
        /// A button handler's element can only have one parent
        /// </summary>
        private static void Detach(UIElement element)
        {
            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement == null)
            {
                return;
            }
            Panel panel = frameworkElement.Parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(element);
            }
            ContentControl contentControl = frameworkElement.Parent as ContentControl;
            if (contentControl != null)
            {
                contentControl.Content = null;
            }
        }
    }
}
