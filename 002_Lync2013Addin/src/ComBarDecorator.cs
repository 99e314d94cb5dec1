/*
 * Restyles the base communicator bar decorator's option pane. InitBar lets the base class build
 * the controls. StartBar then recolours the pane, removes its inner border, draws the outer border
 * in the pane colour and pins the logo into the pane. The update and enable/disable overrides only
 * log, set the status text and toggle the whole pane's IsEnabled. All four button template
 * properties return one shared template that shows a button's content without chrome.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// The look of the communicator bar (the add-in's option pane under the Lync 2013 main window): Lync 2013's dark pane
    /// with the Galdevia logo, and flat image buttons for the switch mode, call forward, settings and cancel buttons.
    /// </summary>
    public class ComBarDecorator : LyncAddin.ComBarDecorator
    {
        private const string LOGTAG = "2013ComBarDecorator: ";

        /// <summary>
        /// Static and shared; the outer border also uses PaneBrush, so the border and the
        /// background blend.
        /// </summary>
        private static readonly Brush PaneBrush = new SolidColorBrush(Color.FromRgb(0x08, 0x17, 0x23));
        private static readonly Brush StatusBrush = new SolidColorBrush(Color.FromRgb(0xBC, 0xBE, 0xC0));

        /// <summary>
        /// Built on first use by ImageButtonTemplate, then shared by every button.
        /// </summary>
        private ControlTemplate imageButtonTemplate;

        public ComBarDecorator(IBootstrapper bootstrapper)
            : base(bootstrapper)
        {
        }

        public override void InitBar(Window win)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "InitBar");
            // StartBar dereferences these controls without null checks, so it depends on this call
            // having run first.
            InitControls(win);
        }

        public override void StartBar()
        {
            myOptionSettingsPane.Background = PaneBrush;
            myOptionPaneBorder.BorderThickness = new Thickness(0);
            myOptionPaneOutterBorder.BorderBrush = PaneBrush;
            myOptionPaneOutterBorder.BorderThickness = new Thickness(1);
            mySwitchStatusText.Foreground = StatusBrush;
            // An element can have only one logical parent, and adding it again would throw
            // InvalidOperationException, so a second StartBar leaves the logo where it is.
            if (galdeviaLogo.Parent == null)
            {
                // Places the logo 96 units from the pane's right edge and 12 from its top; these
                // attached Canvas values apply only if the pane lays out its children as a Canvas.
                Canvas.SetRight(galdeviaLogo, 96);
                Canvas.SetTop(galdeviaLogo, 12);
                myOptionSettingsPane.Children.Add(galdeviaLogo);
            }
        }

        /// <summary>
        /// The mode is only logged; any mode re-enables a pane that UpdateOptionPaneToInProgress
        /// may have disabled.
        /// </summary>
        public override void UpdateOptionPane(string mode)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateOptionPane " + mode);
            EnableOptionsPane();
        }

        public override void DisableOptionsPane()
        {
            // Null-guarded, so enabling or disabling before the controls exist does nothing.
            if (myOptionSettingsPane != null)
            {
                myOptionSettingsPane.IsEnabled = false;
            }
        }

        public override void EnableOptionsPane()
        {
            if (myOptionSettingsPane != null)
            {
                myOptionSettingsPane.IsEnabled = true;
            }
        }

        public override void UpdateOptionPaneForSetCallFwd(string mode)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateOptionPaneForSetCallFwd " + mode);
            EnableOptionsPane();
        }

        public override void UpdateOptionPaneToInProgress(string info, bool bNeedRebuild)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateOptionPaneToInProgress " + info);
            if (mySwitchStatusText != null)
            {
                mySwitchStatusText.Text = info;
            }
            // With bNeedRebuild the pane stays disabled until a later UpdateOptionPane or
            // UpdateOptionPaneForSetCallFwd enables it; otherwise only the status text changes.
            if (bNeedRebuild)
            {
                DisableOptionsPane();
            }
        }

        public override ControlTemplate SwtichModeButtonTemplate
        {
            get { return ImageButtonTemplate; }
        }

        public override ControlTemplate CallForwardButtonTemplate
        {
            get { return ImageButtonTemplate; }
        }

        public override ControlTemplate SettingsButtonTemplate
        {
            get { return ImageButtonTemplate; }
        }

        public override ControlTemplate CancelButtonTemplate
        {
            get { return ImageButtonTemplate; }
        }

        /// <summary>
        /// The image alone, no button chrome
        /// </summary>
        private ControlTemplate ImageButtonTemplate
        {
            get
            {
                if (imageButtonTemplate == null)
                {
                    imageButtonTemplate = new ControlTemplate(typeof(ButtonBase));
                    FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
                    // Transparent rather than null, so the whole button area stays hit-testable
                    // and clicks between image pixels still reach the button.
                    border.SetValue(Border.BackgroundProperty, Brushes.Transparent);
                    // The ContentPresenter shows the button's Content and nothing else, so no
                    // hover or pressed chrome is drawn.
                    border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
                    imageButtonTemplate.VisualTree = border;
                }
                return imageButtonTemplate;
            }
        }
    }
}
