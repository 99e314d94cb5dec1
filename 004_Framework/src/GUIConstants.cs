using System;
using System.Windows;
using System.Windows.Media;

namespace Framework
{
    public static class GUIConstants
    {
        // Attributes for use in XAML to set standard MECE Font throughout.
        public const double FontSize = 11.0;
        public const double TextButtonFontSize = 10.0;
        public const double TextLabelFontSize = 14.0;
        public const double ComboBoxFontSize = TextLabelFontSize;
        public static readonly FontWeight TextLabelFontWeight = FontWeights.Normal;
        public static readonly FontWeight ComboBoxFontWeight = FontWeights.Normal;
        public static readonly FontStyle FontStyle = FontStyles.Normal;
        public static readonly System.Windows.Media.FontFamily FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
        public const double StatusMessageFontSize = 12.0;
        public const double GaldeviaDefaultThemeFontSize = 10.0;        

        public const string MenuItemTextColor = "#525154";
        public const string MenuItemTextSelectColor = "#006FC2";
        public const string MenuItemHighLightColor = "#C7E0F6";
        public const string MenuItemHighLightBorderColor = "#54B4CB";
        public const double MenutItemFontSize = 12.0;
        public const string WorkVideoPhone = "Workvideo";
        public const string WorkPhone = "Work";
        public const string HomePhone = "Home";
        public const string MobilePhone = "Mobile";
        public const string OtherPhone = "Other";
        public const string Unknown = "Unknown";
        public const double LyncIMWindowMinWidth = 364;
        public const double Lync2013IMWindowMinHeight = 152;
        public const double Lync2013IMWindowMinWidth = 342;
        public const double Lync2013SkypeUIIMWindowMinWidth = 320;
        public const double Lync2013IMWindowDefaultWidth = 430;

        public const double Lync2013CCBMessageTextMinWidth = 85;  // CCBar Message text minimum Width.


        public const double Lync2013IMWindowNarrowWidth = 375; // default narrow size
        public const double LyncShareWindowMinWidth = 927;
        public const Double VideoDefaultAspectRatio			= 1.33333333;
        public const Double VideoBarRightMargin				= 3.0;			// Gap between right hand side of video area and clock.
        public const Double VideoBarSpacing					= 4.0;			// Minimum gap between controls in video bar.
        public const Double VideoBarButtonWidth				= 24.0;			// Buttons with icons.
        public const Double VideoBarMessageMaxWidth			= 300.0;		// Text messages that fade out.
        public const Int32 PipMargin						= 2;
        public const Double CallBarPadding					= 4.0;			// Padding at each end of the call bar.
        public const Double CallBarAdditionalPadding		= 5.0;			// Additional padding for each collapsed call bar
        public const Double CallBarBrandingLogoPadding		= 2.0;			// Padding before the branding logo
        public const Double CallBarRightMargin				= 6.0;			// Padding after the branding logo, the collapse/expand button
        public const Double StandardButtonWidth				= 22.0;			// Buttons with icons.
        public const Double CallBarAdditionalTextPadding	= 8.0;			// Padding after text controls
        public const String MouseOverVideoButtonColour		= "#00ddf3";





		public const double FontSizeMedium					= 10.0;
		public const double FontSizeSmall					= 9.0;

		// Standard height for the client context menus.
		public const Double PopupPhoneMenuHeight			= 25.0;

		// Standard minimum width for the client context menus.for the size of the popup menu opened when the style button is clicked.
		public const Double PopupPhoneMenuMinWidth			= 160.0;

		// Additional width to add to IM window width to allow room for IM window border, grip resize, etc.
		public const int Lync2013IMWindowAddnBorderWidth = 10;
		public const int Lync2013IMWindowMargin = 5;
		public const int Lync2013LyncClientMargin = 5;
		public const int Lync2013LyncClientShadowOffset = 10;

		public const int Lync2013CCBarMaxDefaultMessageWidth = 34;  // CCBar Message maximum Width (number of chars)
		public const int Lync2013CCBarMaxMessageAdjustableWidth = 60; // CCBar Message maximum Width (number of chars)

		public const int Lync2013CCBarMaxMessageAdjustableFontSize = 12;
		public const int Lync2013CCBarDefaultMessageFontSize = 14;
		public const double Lync2013CCBarNarrowWindowMessageFontSize = 10.6;
	}
}
