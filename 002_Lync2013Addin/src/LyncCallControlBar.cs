using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    /// <summary>
    /// The Lync 2013 call control bar: 007's bar (LyncAddin.LyncCallControlBar) with the Lync 2013 button bar (CCBarHandler and
    /// its button handlers) and the tabbed-conversation plumbing (tab state, its handler, the UI Automation of the conversation
    /// window and the tab state timer).
    /// </summary>
    public partial class LyncCallControlBar : LyncAddin.LyncCallControlBar
    {
        private const string LOGTAG = "2013LyncCallControlBar: ";

        /// <summary>
        /// Where the bar's conversation window stands among the tabbed conversations
        /// </summary>
        public CCBarTabState TabState { get; set; }

        /// <summary>
        /// Follows the tab state changes of the conversation window
        /// </summary>
        public CCBarTabStateHandler TabStateHandler { get; private set; }

        /// <summary>
        /// UI Automation of the conversation window (tab list, pane ids, IM button)
        /// </summary>
        public CCBarAutomationHandler AutoHandler { get; private set; }

        /// <summary>
        /// The bar's buttons and their states
        /// </summary>
        public CCBarHandler MyCCBarHandler { get; private set; }

        /// <summary>
        /// The timers of the bar, from when it is loaded: the call's duration in the button bar's timer text, and the timer
        /// that checks the tab state of the conversation window
        /// </summary>
        public CCBarTimerUtility TabTimerUtility { get; private set; }

        private readonly IBootstrapper myBootstrapper;

        public LyncCallControlBar(IConversation con, IBootstrapper bootstrapper)
            : base(con, bootstrapper)
        {
            Resources.Add("LyncLeafMenuItem", CreateMenuItemTemplate(false));
            Resources.Add("LyncMenuItem", CreateMenuItemTemplate(true));

            TabState = TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled ? CCBarTabState.Unknown : CCBarTabState.NonTabbed;
            MyCCBarHandler = new CCBarHandler(bootstrapper, this);
            AutoHandler = new CCBarAutomationHandler(this, bootstrapper);
            TabStateHandler = new CCBarTabStateHandler(this, bootstrapper);
            myBootstrapper = bootstrapper;
            CCBarTabStateController.Instance.AddCallControlBar(this);

            Loaded += new RoutedEventHandler(CallControlBar2013_Loaded);
            Closed += new EventHandler(CallControlBar2013_Closed);
        }

        /// <summary>
        /// The templates of the bar's menu items (option and collaboration menus): icon and text on a flat row; a menu item
        /// with items shows them in a popup beside it
        /// </summary>
        private static ControlTemplate CreateMenuItemTemplate(bool withSubmenu)
        {
            ControlTemplate template = new ControlTemplate(typeof(MenuItem));
            FrameworkElementFactory row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            row.SetValue(Panel.BackgroundProperty, Brushes.Transparent);
            FrameworkElementFactory icon = new FrameworkElementFactory(typeof(ContentPresenter));
            icon.SetValue(ContentPresenter.ContentSourceProperty, "Icon");
            icon.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 2, 4, 2));
            row.AppendChild(icon);
            FrameworkElementFactory header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            header.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            header.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 2, 8, 2));
            row.AppendChild(header);
            if (withSubmenu)
            {
                FrameworkElementFactory popup = new FrameworkElementFactory(typeof(Popup));
                popup.SetValue(Popup.PlacementProperty, PlacementMode.Right);
                popup.SetBinding(Popup.IsOpenProperty, new Binding("IsSubmenuOpen") { RelativeSource = RelativeSource.TemplatedParent });
                FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
                border.SetValue(Border.BackgroundProperty, Brushes.White);
                border.SetValue(Border.BorderBrushProperty, Brushes.Gray);
                border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
                FrameworkElementFactory items = new FrameworkElementFactory(typeof(StackPanel));
                items.SetValue(Panel.IsItemsHostProperty, true);
                border.AppendChild(items);
                popup.AppendChild(border);
                row.AppendChild(popup);
            }
            template.VisualTree = row;
            return template;
        }

        private void CallControlBar2013_Loaded(object sender, RoutedEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Building the Lync 2013 bar");
            MyCCBarHandler.InitBar();
            TabTimerUtility = new CCBarTimerUtility(this, MyCCBarHandler.TimerText, myBootstrapper);
            MyCCBarHandler.UpdateBarForNumberOfParticpants();
            UpdateButtonBar();
            TabTimerUtility.StartTabStateTimer();
        }

        /// <summary>
        /// The button bar follows the call's state (when the call changes and once the bar is loaded), and its timer counts
        /// the call's duration from connected (on through a hold) until the call is over
        /// </summary>
        public void UpdateButtonBar()
        {
            if (TabTimerUtility == null || MyConversation == null || MyCCBarHandler.IsRemoteState())
            {
                return;
            }
            CCBarHandler.State state = LyncCCBarStateChangeHandler.ButtonBarState(MyConversation.State);
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Call state " + MyConversation.State + " -> bar " + state);
            MyCCBarHandler.UpdateState(state);
            if (state == CCBarHandler.State.CONNECTED)
            {
                TabTimerUtility.CreateConversationTimer(myBootstrapper.ConfigurationDataManager.DurationTimer);
            }
            else if (state == CCBarHandler.State.IDLE)
            {
                TabTimerUtility.StopCallTimers();
            }
        }

        /// <summary>
        /// A call is on in the conversation: the IM pane of its window closes (unless the conversation has instant messages)
        /// and the bar shows once that is done
        /// </summary>
        public override void CheckIMButtonAndShowCCBar()
        {
            AutoHandler.InvokeNativeIMButtonAndShow(false);
        }

        private void CallControlBar2013_Closed(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Closed");
            CCBarTabStateController.Instance.RemoveCallControlBar(this);
            if (TabTimerUtility != null)
            {
                TabTimerUtility.CleanUp();
            }
            AutoHandler.CleanUp();
            MyCCBarHandler.CleanUp();
        }
    }
}
