using System;
using System.CodeDom.Compiler;
using System.Resources;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Framework;
using Microsoft.Practices.ServiceLocation;
using Timer = System.Timers.Timer;

namespace LyncAddin
{
	/// <summary>
	/// Defines GUI variants for paint the bar
	/// </summary>
	public abstract class ComBarDecorator : ICommunicatorBarDecorator

	{
		#region Protected Variables

		protected IBootstrapper myBootStrapper;

		/// <summary>
		/// Reference to the voice control bar window
		/// </summary>
		protected Window myWindow;

		/// <summary>
		/// Provides window helper services
		/// </summary>
		protected ChromeHelper myWindowHelper;

		/// <summary>
		/// Reference to the option settings pane on the voice control bar window
		/// </summary>
		protected Canvas myOptionSettingsPane;

		/// <summary>
		/// Reference to the option set up grid on the voice control bar window
		/// </summary>
		protected RowDefinition myOptionGrid;

		/// <summary>
		/// Reference to the option settings pane border on the voice control bar window
		/// </summary>
		protected Border myOptionPaneBorder;

		/// <summary>
		/// Reference to the option settings pane outter border on the voice control bar window
		/// </summary>
		protected Border myOptionPaneOutterBorder;

		/// <summary>
		/// User Option Menu
		/// </summary>
		protected LyncUserOptionsPane myUserOptionPane;

		/// <summary>
		/// For holding the switch mode status in the silver voice bar
		/// </summary>
		protected TextBlock mySwitchStatusText;

		#endregion

		protected Image galdeviaLogo = new Image();

	    protected Action emptyDelegate = delegate { };

		#region Public Methods

        /// <summary>
        /// Initialize the window
        /// </summary>
        /// <param name="win"></param>
		public abstract void InitBar(Window win);

        /// <summary>
        /// Start up the bar
        /// </summary>
		public abstract void StartBar();

        /// <summary>
        /// Update the option pane
        /// </summary>
        /// <param name="mode"></param>
		public abstract void UpdateOptionPane(string mode);

        /// <summary>
        /// Disable the option pane
        /// </summary>
		public abstract void DisableOptionsPane();

        /// <summary>
        /// Enable the option pane
        /// </summary>
		public abstract void EnableOptionsPane();

		public abstract void UpdateOptionPaneForSetCallFwd(string mode);

		public abstract void UpdateOptionPaneToInProgress(string info, bool bNeedRebuild);

		public abstract ControlTemplate SwtichModeButtonTemplate { get; }

		public abstract ControlTemplate CallForwardButtonTemplate { get; }

		public abstract ControlTemplate SettingsButtonTemplate { get; }

		public abstract ControlTemplate CancelButtonTemplate { get; }

		#endregion

		public ComBarDecorator(IBootstrapper bootstrapper)
		{
			myBootStrapper = bootstrapper;
			HasBorderEffect = false;
			AddSelectedSwitchMode = false;
		}

		/// <summary>
		/// Decorator class should implement this to initialize all controls that are useful to the class
		/// Derived class can first call this... then do the rest
		/// </summary>
		/// <param name="win"></param>
		protected void InitControls(Window win)
		{
			myWindow = win;
			myUserOptionPane = (LyncUserOptionsPane)myWindow;
			myOptionSettingsPane = (Canvas)myWindow.FindName("OptionSettingsPane");
			myOptionGrid = (RowDefinition)myWindow.FindName("OptionSettingsGrid");
			myOptionPaneBorder = (Border)myWindow.FindName("OptionPaneBorder");
			myOptionPaneOutterBorder = (Border)myWindow.FindName("OptionPaneOutterBorder");
			mySwitchStatusText = (TextBlock)myWindow.FindName("switchStatusText");
			mySwitchStatusText.FontFamily = GUIConstants.FontFamily;
			mySwitchStatusText.FontSize = 10;
			mySwitchStatusText.FontStyle = GUIConstants.FontStyle;
			mySwitchStatusText.TextWrapping = TextWrapping.Wrap; // item is wider than window
			galdeviaLogo.Source = myBootStrapper.ImageStore.GaldeviaLogImage;
			galdeviaLogo.MaxWidth = 58;
		}

		public virtual void WindowsCompositionChanged()
		{ }

		public virtual void WindowsSettingChanged()
		{ }

		public virtual void WindowsColorizationChanged()
		{ }

		/// <summary>
		/// Update client manager with screen position in matching screen resolution
		/// </summary>
		public virtual void LocationChanged()
		{
			Matrix scalingTransform = PresentationSource.FromVisual(myWindow).CompositionTarget.TransformToDevice;
			myBootStrapper.ClientManager.ClientWindowTop = (int)(myWindow.Top * scalingTransform.M22);
			myBootStrapper.ClientManager.ClientWindowLeft = (int)(myWindow.Left * scalingTransform.M11);
		}

		public virtual void SizeChanged()
		{ }

		public virtual void UpdateBorderColor()
		{ }

        public virtual void UpdateActiveBorderColor()
        { }

        public virtual void SetupSwitchStatusTextForDisplay()
        { }

		/// <summary>
		/// Paint draggable region
		/// </summary>
		/// <param name="area"></param>
		/// <param name="row"></param>
		/// <param name="handler"></param>
		public virtual void PaintDraggingAreaUserOptions(Panel area, RowDefinition row, MouseButtonEventHandler handler)
		{
			ChromeHelper.PaintDraggingArea(area, row, handler, 3);
		}

		/// <summary>
		/// Paint draggable region
		/// </summary>
		/// <param name="area"></param>
		/// <param name="row"></param>
		/// <param name="handler"></param>
		/// <param name="numButtons"></param>
		public virtual void PaintDraggingAreaCallControlBar(Panel area, RowDefinition row, MouseButtonEventHandler handler, int numButtons)
		{
			ChromeHelper.PaintDraggingArea(area, row, handler, 3);
		}

		#region Public Ux images

		/// <summary>
		/// Returns the DeskPhone image with persistent highlight
		/// </summary>
		public virtual ImageSource DeskPhoneImage
		{
			get { return myBootStrapper.ImageStore.DeskPhoneImageSelected; }
		}

		/// <summary>
		/// Returns the DeskPhone.Image with no highlighting
		/// </summary>
		public virtual ImageSource DeskPhonePopupImage
		{
			get { return myBootStrapper.ImageStore.DeskPhoneImageSelected; }
		}

		/// <summary>
		/// Returns the DeskPhone.Image with highlight on mouse down
		/// </summary>
		public virtual ImageSource DeskPhoneMDImage
		{
			get { return myBootStrapper.ImageStore.DeskPhoneImageMouseDown; }
		}

		/// <summary>
		/// Returns the DeskPhone.Image with highlight on mouse over
		/// </summary>
		public virtual ImageSource DeskPhoneMOImage
		{
			get { return myBootStrapper.ImageStore.DeskPhoneImageSelectedMouseOver; }
		}

		/// <summary>
		/// Returns the Computer image with persistent highlight
		/// </summary>
		public virtual ImageSource ComputerImage
		{
			get { return myBootStrapper.ImageStore.UseComputerImageSelected; }
		}
		/// <summary>
		/// Returns the Computer.Image with no highlighting
		/// </summary>
		public virtual ImageSource ComputerPopupImage
		{
			get { return myBootStrapper.ImageStore.UseComputerImageSelected; }
		}

		/// <summary>
		/// Returns the Computer.Image with highlight on mouse down
		/// </summary>
		public virtual ImageSource ComputerMDImage
		{
			get { return myBootStrapper.ImageStore.UseComputerImageMouseDown; }
		}

		/// <summary>
		/// Returns the Computer.Image with highlight on mouse over
		/// </summary>
		public virtual ImageSource ComputerMOImage
		{
			get { return myBootStrapper.ImageStore.UseComputerImageSelectedMouseOver; }
		}

		public virtual ImageSource DisconnectedImage
		{
			get { return myBootStrapper.ImageStore.UseDisconnectedImageSelected; }
		}

		/// <summary>
		/// Returns the Cancel.Image with persistent highlight
		/// </summary>
		public virtual ImageSource CancelImage
		{
			get { return myBootStrapper.ImageStore.CancelBImage; }
		}

		/// <summary>
		/// Returns the Cancel.Image with highlight on mouse over
		/// </summary>
		public virtual ImageSource CancelMOImage
		{
			get { return myBootStrapper.ImageStore.CancelBMOImage; }
		}

		/// <summary>
		/// Returns the Cancel.Image with highlight on mouse down
		/// </summary>
		public virtual ImageSource CancelMDImage
		{
			get { return myBootStrapper.ImageStore.CancelBMDImage; }
		}

		/// <summary>
		/// Returns the Computer.Image with highlighting on connecting
		/// </summary>
		public virtual ImageSource ConnectingImage
		{
			get { return myBootStrapper.ImageStore.UseConnectingImage; }
		}

		/// <summary>
		/// Returns the Disconnected.Image with highlighting on mouse over
		/// </summary>
		public virtual ImageSource DisconnectedMOImage
		{
			get { return myBootStrapper.ImageStore.UseDisconnectedImageMouseOver; }
		}


        /// <summary>
        /// Returns the Telecommuter.Image with no highlighting
        /// </summary>
		public virtual ImageSource TelecommuterPopupImage
		{
			get { return myBootStrapper.ImageStore.UseTelecommuterImage; }
		}

		public virtual ImageSource TelecommuterImage
		{
			get { return myBootStrapper.ImageStore.UseTelecommuterImage; }
		}

		public virtual ImageSource TelecommuterMDImage
		{
			get { return myBootStrapper.ImageStore.UseTelecommuterImageMouseDown; }
		}

		public virtual ImageSource TelecommuterMOImage
		{
			get { return myBootStrapper.ImageStore.UseTelecommuterImageMouseOver; }
		}

		public virtual ImageSource VDIImage
		{
			get { return myBootStrapper.ImageStore.UseComputerImageSelected; }
		}

        /// <summary>
        /// VDI Image in mouse down state
        /// </summary>
		public virtual ImageSource VDIMDImage
		{
			get { return myBootStrapper.ImageStore.UseComputerImageMouseDown; }
		}

        /// <summary>
        /// VDI image when mouse is over it
        /// </summary>
		public virtual ImageSource VDIMOImage
		{
			get { return myBootStrapper.ImageStore.UseComputerImageSelectedMouseOver; }
		}

		public virtual ImageSource VDIPopupImage
		{
			get { return myBootStrapper.ImageStore.UseComputerImageSelected; }
		}

		/// <summary>
		/// Returns the CallForward.Image with persistent highlight
		/// </summary>
		public virtual ImageSource ForwardingImageSelectedImage
		{
			get { return myBootStrapper.ImageStore.ForwardingImageSelected; }
		}

		/// <summary>
		/// Returns the CallForward.Image with highlight on mouse over
		/// </summary>
		public virtual ImageSource ForwardingImageSelectedMOImage
		{
			get { return myBootStrapper.ImageStore.ForwardingImageSelectedMouseOver; }
		}

		/// <summary>
		/// Returns the CallForward.Image with no highlighting
		/// </summary>
		public virtual ImageSource ForwardingImage
		{
			get { return myBootStrapper.ImageStore.ForwardingImage; }
		}

		public virtual ImageSource ForwardingMOImage
		{
			get { return myBootStrapper.ImageStore.ForwardingImageMouseOver; }
		}

		public virtual ImageSource ForwardingMDImage
		{
			get { return myBootStrapper.ImageStore.ForwardingImageMouseDown; }
		}

		public virtual ImageSource ForwardingOffImage
		{
			get { return myBootStrapper.ImageStore.ForwardingOffImage; }
		}

		public virtual ImageSource ForwardingVoiceMailImage
		{
			get { return myBootStrapper.ImageStore.ForwardingVoiceMailImageSelected; }
		}

		public virtual ImageSource ForwardingVoiceMailMOImage
		{
			get { return myBootStrapper.ImageStore.ForwardingVoiceMailImageSelectedMouseOver; }
		}

		/// <summary>
		/// Returns the Settings.Image with no highlighting
		/// </summary>
		public virtual ImageSource SettingImage
		{
			get { return myBootStrapper.ImageStore.SettingsImage; }
		}

		public virtual ImageSource SettingMOImage
		{
			get { return myBootStrapper.ImageStore.SettingsImageMouseOver; }
		}

		public virtual ImageSource SettingMDImage
		{
			get { return myBootStrapper.ImageStore.SettingsImageMouseDown; }
		}


		#endregion

		#region Public ux element properties
		public virtual Thickness SwitchModeButtonOffset
		{
			get { return new Thickness(0); }
		}

		public virtual Rect SwitchModeButtonRect
		{
			get { return new Rect(); }
		}

		public virtual Rect CallForwardButtonRect
		{
			get { return new Rect(); }
		}

		public virtual Rect SettingsButtonRect
		{
			get { return new Rect(); }
		}

		public virtual Thickness SettingsButtonOffset
		{
			get { return new Thickness(0); }
		}

		public virtual Thickness CallForwardOffset
		{
			get { return new Thickness(0); }
		}

		public virtual Thickness CancelOffset
		{
			get { return new Thickness(0); }
		}

		public virtual int ResizeOffset
		{
				get { return 0;}
		}

		public virtual void ResizeUpdate()
		{ }


		#endregion
		public virtual void Dispose()
		{
			if (myWindowHelper != null)
				myWindowHelper.Dispose();
		}

		#region ICommunicatorBarDecorator Members

		public virtual int PaneOffset
		{
			get
			{
				return myWindowHelper.PaneOffset;
			}
		}

		public virtual void ResizeHorizontallyLeft(int newMainWindowWidth, int nativeWidowOldRight)
		{
			Matrix scalingTransform = PresentationSource.FromVisual(myWindow).CompositionTarget.TransformToDevice;
			if ((myBootStrapper.ClientManager.ClientWindowWidth + ResizeOffset) > newMainWindowWidth)
			{
				myBootStrapper.ClientManager.ClientWindowLeft = nativeWidowOldRight - myBootStrapper.ClientManager.ClientWindowWidth - ResizeOffset;
				myWindow.MinWidth = myBootStrapper.ClientManager.ClientWindowWidth / scalingTransform.M11;
			}
			else if ((myBootStrapper.ClientManager.ClientWindowWidth + ResizeOffset) < newMainWindowWidth)
			{
				myBootStrapper.ClientManager.ClientWindowLeft = nativeWidowOldRight - myBootStrapper.ClientManager.ClientWindowWidth - ResizeOffset;
				myWindow.MaxWidth = myBootStrapper.ClientManager.ClientWindowWidth / scalingTransform.M11;
			}

			myWindow.Left = myBootStrapper.ClientManager.ClientWindowLeft / scalingTransform.M11;
			myWindow.Width = myBootStrapper.ClientManager.ClientWindowWidth / scalingTransform.M11;
		}

		public virtual void ResizeHorizontally(int newMainWindowWidth, double width)
		{
			Matrix scalingTransform = PresentationSource.FromVisual(myWindow).CompositionTarget.TransformToDevice;
			myBootStrapper.ClientManager.ClientWindowWidth = newMainWindowWidth;
			if ((myBootStrapper.ClientManager.ClientWindowWidth + ResizeOffset) > newMainWindowWidth)
			{
				myWindow.Width = myWindow.MinWidth = myBootStrapper.ClientManager.ClientWindowWidth / scalingTransform.M11;
			}
			else if ((myBootStrapper.ClientManager.ClientWindowWidth + ResizeOffset) < newMainWindowWidth)
			{
				myWindow.MaxWidth = myWindow.Width = myBootStrapper.ClientManager.ClientWindowWidth / scalingTransform.M11;
			}
			else
			{
				myWindow.Width = width;
			}
		}
		#endregion
		#region IUserOptionPaneDecorator Members

		public bool HasBorderEffect
		{
			get;
			set;
		}
		public bool AddSelectedSwitchMode
		{
			get;
			set;
		}

		/// <summary>
		/// Apply border style to popup window, default style should apply nothing to change the UI.
		/// </summary>
		/// <param name="b"></param>
		public virtual void DecoratePopupBorder(Border b)
		{
			b.BorderThickness = new Thickness(1);
			b.BorderBrush = Brushes.DarkSlateGray;
			b.CornerRadius = new CornerRadius(6);
		}

		/// <summary>
		/// Apply style to menu item, default style should apply nothing to change the UI.
		/// </summary>
		/// <param name="m"></param>
		public virtual void DecorateMenuItem(MenuItem m)
		{
			//Reset a few properties because the Lync window is wider
			m.FontSize = 11;
			m.FontWeight = FontWeights.Normal;
			m.VerticalAlignment = VerticalAlignment.Center;
			m.HorizontalContentAlignment = HorizontalAlignment.Center;
			m.Visibility = Visibility.Visible;
			m.Padding = new Thickness(6, 3, 6, 3);
		}

		public virtual void DecorateLeafMenuItem(MenuItem m)
		{
			DecorateMenuItem(m);
		}
		/// <summary>
		/// Apply style to switch mode label, default style should apply nothing to change the UI.
		/// </summary>
		/// <param name="l"></param>
		public virtual void DecorateSwitchModeLabel(Label l)
		{
			//Lync window is wider than regular
			l.MinWidth = 165;
			l.FontWeight = FontWeights.Bold;
			l.Margin = new Thickness(0, 0, 0, 5);
			l.Background = Brushes.LightGray;
		}
		/// <summary>
		/// Apply style to switch mode call forward label, default style should apply nothing to change the UI.
		/// </summary>
		/// <param name="l"></param>
		public virtual void DecorateCallForwardLabel(Label l)
		{
			//Lync window is wider than regular
			l.MinWidth = 165;
			l.Margin = new Thickness(15, 2, 2, 5);
			l.Background = Brushes.LightGray;
			l.FontWeight = FontWeights.Bold;
		}
		/// <summary>
		/// Apply active computer menu item, default style should apply nothing to change the UI.
		/// </summary>
		/// <param name="m"></param>
		public virtual void DecorateActiveComputerMode(MenuItem m)
		{
			DecorateMenuItem(m);
		}
		/// <summary>
		/// Apply active Phone menu item, default style should apply nothing to change the UI.
		/// </summary>
		/// <param name="m"></param>
		public virtual void DecorateActivePhoneMode(MenuItem m)
		{
			DecorateMenuItem(m);
		}

		public virtual void DecorateActiveTeleCommuterMode(MenuItem m)
		{
			DecorateMenuItem(m);
		}
		/// <summary>
		/// Apply active VDI menu item, default style should apply nothing to change the UI.
		/// </summary>
		/// <param name="m"></param>
		public virtual void DecorateActiveVDIMode(MenuItem m)
		{
			DecorateMenuItem(m);
		}

		#region ICommunicatorBarDecorator Members

		public virtual void UpdateInActiveBorderColor()
		{ }

		#endregion

		#endregion
	}
}
