/*
 * Implements the add-in's image store: after construction, Initialize builds one WPF BitmapImage
 * for each button state, dial pad key, status icon and theme picture, and the IImageStore
 * properties hand those same instances out to the rest of the add-in. Every picture is addressed
 * by a relative pack URI built from the configuration manager's IconAssembly value plus either the
 * icons folder or the alticons folder. LoadImages runs the group loaders, and each loader funnels
 * every URI through CreateTargetBitmapImage. Until Initialize has run, the field-backed properties
 * return null.
 */
using System;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Framework;

namespace LyncAddin
{
	/// <summary>
	/// Variant of IImageStore that takes shared pictures from the icons folder and call control,
	/// video, theme, chevron and phone type pictures from the alticons folder. A few interface
	/// members are fixed to return null. Enable and Disable have no effect. The instance holds no
	/// lock, so Initialize and the property setters are expected to run on one thread.
	/// </summary>
	public class LyncAltImageStore : IImageStore
	{
		#region "Conversation Image Resources"
		/// <summary>
		/// Backing fields for the call control and dial pad pictures. Each stays null until its
		/// loader method assigns it during Initialize, and can be replaced at any time through the
		/// matching public setter.
		/// </summary>
		private BitmapImage endCallImage;
		private BitmapImage endCallImageMouseOver;
		private BitmapImage endCallImageMouseDown;
		private BitmapImage dialPadKeyCloseImage;
		private BitmapImage dialPadKey0Image;
		private BitmapImage dialPadKey1Image;
		private BitmapImage dialPadKey2Image;
		private BitmapImage dialPadKey3Image;
		private BitmapImage dialPadKey4Image;
		private BitmapImage dialPadKey5Image;
		private BitmapImage dialPadKey6Image;
		private BitmapImage dialPadKey7Image;
		private BitmapImage dialPadKey8Image;
		private BitmapImage dialPadKey9Image;
		private BitmapImage dialPadKeyStarImage;
		private BitmapImage dialPadKeySharpImage;
		/// <summary>
		/// Pressed-state dial pad pictures, one for each of the twelve keys, loaded from files
		/// named with a _pressed suffix.
		/// </summary>
		private BitmapImage dialPadKey0PressImage;
		private BitmapImage dialPadKey1PressImage;
		private BitmapImage dialPadKey2PressImage;
		private BitmapImage dialPadKey3PressImage;
		private BitmapImage dialPadKey4PressImage;
		private BitmapImage dialPadKey5PressImage;
		private BitmapImage dialPadKey6PressImage;
		private BitmapImage dialPadKey7PressImage;
		private BitmapImage dialPadKey8PressImage;
		private BitmapImage dialPadKey9PressImage;
		private BitmapImage dialPadKeyStarPressImage;
		private BitmapImage dialPadKeySharpPressImage;
		/// <summary>
		/// Rollover-state dial pad pictures, loaded from files named with a _rollover suffix. They
		/// are filled in a different order from the declarations (1 to 9, then 0, star, sharp),
		/// which has no effect because each load is independent.
		/// </summary>
		private BitmapImage dialPadKey0RolloverImage;
		private BitmapImage dialPadKey1RolloverImage;
		private BitmapImage dialPadKey2RolloverImage;
		private BitmapImage dialPadKey3RolloverImage;
		private BitmapImage dialPadKey4RolloverImage;
		private BitmapImage dialPadKey5RolloverImage;
		private BitmapImage dialPadKey6RolloverImage;
		private BitmapImage dialPadKey7RolloverImage;
		private BitmapImage dialPadKey8RolloverImage;
		private BitmapImage dialPadKey9RolloverImage;
		private BitmapImage dialPadKeyStarRolloverImage;
		private BitmapImage dialPadKeySharpRolloverImage;
		/// <summary>
		/// Logo picture. It is exposed through the GaldeviaLogImage property.
		/// </summary>
		private BitmapImage galdeviaLogoImage;
		/// <summary>
		/// Settings button pictures. The SEL and SELMO fields hold the selected and
		/// selected-plus-mouse-over states, and they back the SettingsImageSelected and
		/// SettingsImageSelectedMouseOver properties.
		/// </summary>
		private BitmapImage settingsImage;
		private BitmapImage settingsImageMouseOver;
		private BitmapImage settingsImageMouseDown;
		private BitmapImage settingsImageSEL;
		private BitmapImage settingsImageSELMO;
		/// <summary>
		/// Desk phone mode pictures, using the same SEL and SELMO suffix scheme as the settings
		/// pictures above.
		/// </summary>
		private BitmapImage deskPhoneImage;
		private BitmapImage deskPhoneImageMouseOver;
		private BitmapImage deskPhoneImageMouseDown;
		private BitmapImage deskPhoneImageSEL;
		private BitmapImage deskPhoneImageSELMO;
		/// <summary>
		/// Computer mode pictures, plus the disconnected and connecting status pictures that
		/// LoadCommonSettingsPanelImages fills alongside them.
		/// </summary>
		private BitmapImage useComputerImage;
		private BitmapImage useComputerImageMouseOver;
		private BitmapImage useComputerImageMouseDown;
		private BitmapImage useComputerImageSelected;
		private BitmapImage useDisconnectedImageSelected;
		private BitmapImage useDisconnectedImageMouseOver;
		private BitmapImage useConnectingImage;
		private BitmapImage useComputerImageSelectedMouseOver;
		/// <summary>
		/// Telecommuter mode pictures. The loader fills them from the desk phone files, so they
		/// look identical to the desk phone set while still being separate BitmapImage instances.
		/// </summary>
		private BitmapImage useTelecommuterImage;
		private BitmapImage useTelecommuterImageMouseOver;
		private BitmapImage useTelecommuterImageMouseDown;
		/// <summary>
		/// Conference and dial pad toggle pictures. The dial pad set has a Selected state in
		/// addition to the idle, mouse-over and mouse-down states.
		/// </summary>
		private BitmapImage contactCardConfImage;
		private BitmapImage dialPadImage;
		private BitmapImage dialPadImageMouseOver;
		private BitmapImage dialPadImageMouseDown;
		private BitmapImage dialPadImageSelected;
		/// <summary>
		/// Hold, mute, unmute and speaker pictures. Only hold, unmute and speaker-muted have an ON
		/// variant, and mute has no mouse-down variant, so a consumer must not expect a full set of
		/// states for every button.
		/// </summary>
		private BitmapImage holdCallImage;
		private BitmapImage holdCallImageMouseOver;
		private BitmapImage holdCallImageON;
		private BitmapImage unmuteImage;
		private BitmapImage muteImage;
		private BitmapImage unmuteImageMouseOver;
		private BitmapImage muteImageMouseOver;
		private BitmapImage unmuteImageON;
		private BitmapImage conferenceImage;
		private BitmapImage conferenceImageMouseOver;
		private BitmapImage conferenceImageMouseDown;
		/// <summary>
		/// Incoming call toast pictures (accept, decline, background) and the vertical bar, all
		/// from the alticons folder.
		/// </summary>
		private BitmapImage toastAcceptImage;
		private BitmapImage toastDeclineImage;
		private BitmapImage toastBkgImage;
		private BitmapImage verticalBarImage;
		/// <summary>
		/// Make, transfer and extend call pictures. Extend call has only a single state.
		/// </summary>
		private BitmapImage makeCallImage;
		private BitmapImage makeCallImageMouseOver;
		private BitmapImage makeCallImageMouseDown;
		private BitmapImage transferCallImage;
		private BitmapImage extendCallImage;
		private BitmapImage transferCallImageMouseOver;
		private BitmapImage transferCallImageMouseDown;
		/// <summary>
		/// Speaker pictures: a disabled state, and the on and muted states each with mouse-over and
		/// mouse-down, plus an ON state for muted.
		/// </summary>
		private BitmapImage speakDisabledImage;
		private BitmapImage speakOnImage;
		private BitmapImage speakOnImageMouseOver;
		private BitmapImage speakOnImageMouseDown;
		private BitmapImage speakMutedImage;
		private BitmapImage speakMutedImageMouseOver;
		private BitmapImage speakMutedImageMouseDown;
		private BitmapImage speakMutedImageON;
		/// <summary>
		/// Arrow and disclosure pictures. The disclosure picture has a separate selected state.
		/// </summary>
		private BitmapImage arrowImage;
		private BitmapImage disclosureImage;
		private BitmapImage disclosureImageSelected;
		/// <summary>
		/// Forwarding pictures. The three underscore-named fields back ForwardingImage,
		/// ForwardingOffImage and ForwardingVoiceMailImage respectively.
		/// </summary>
		private BitmapImage forwarding;
		private BitmapImage forwarding_off;
		private BitmapImage forwarding_voicemail;
		private BitmapImage forwardingVoiceMailImageMouseDown;
		private BitmapImage forwardingVoiceMailImageMouseOver;
		private BitmapImage forwardingVoiceMailImageSelected;
		private BitmapImage forwardingVoiceMailImageSelectedMouseOver;
		private BitmapImage forwardingImageMouseOver;
		private BitmapImage forwardingImageMouseDown;
		private BitmapImage forwardingImageSelected;
		private BitmapImage forwardingImageSelectedMouseOver;
		/// <summary>
		/// Disclaimer picture. Its loader reads the same VideoWarning file as the video warning
		/// picture, with only the letter case of the extension differing.
		/// </summary>
		private BitmapImage disclaimerImage;
		/// <summary>
		/// Cancel button pictures. B, BMO and BMD are the idle, mouse-over and mouse-down states,
		/// and they back CancelBImage, CancelBMOImage and CancelBMDImage.
		/// </summary>
		private BitmapImage cancelBImage;
		private BitmapImage cancelBMDImage;
		private BitmapImage cancelBMOImage;
		/// <summary>
		/// Phone button pictures. The big one is loaded from the toastAccept file in the icons
		/// folder, not from the alticons accept picture used for the toast.
		/// </summary>
		private BitmapImage bigPhoneButtonImage;
		private BitmapImage smallPhoneButtonImage;
		private BitmapImage smallPhoneButtonMouseoverImage;
		/// <summary>
		/// Video pictures, loaded by LoadAlternativeVideoImages from the alticons folder. Several
		/// property names differ from their file names; for example the inactive picture comes from
		/// videoPending and the mute set comes from the videoPause files.
		/// </summary>
		private BitmapImage noCameraImage;
		private BitmapImage videoActiveImage;
		private BitmapImage videoActiveImageMouseOver;
		private BitmapImage videoActiveImageMouseDown;
		private BitmapImage videoInactiveImage;
		private BitmapImage videoMuteImage;
		private BitmapImage videoMuteImageMouseOver;
		private BitmapImage videoMuteImageMouseDown;
		private BitmapImage videoMuteImageON;
		private BitmapImage videoCloseImage;
		private BitmapImage videoCloseImageMouseOver;
		private BitmapImage videoCloseImageMouseDown;
		private BitmapImage videoPausedImage;
		/// <summary>
		/// Chevron pictures in plain, alt, alt-black and green variants. Only the plain and green
		/// variants have mouse-over and mouse-down states.
		/// </summary>
		private BitmapImage chevronImage;
		private BitmapImage chevronAltImage;
		private BitmapImage chevronAltBlackImage;
		private BitmapImage chevronImageMouseOver;
		private BitmapImage chevronImageMouseDown;
		private BitmapImage chevronGreenImage;
		private BitmapImage chevronGreenImageMouseOver;
		private BitmapImage chevronGreenImageMouseDown;
		/// <summary>
		/// Video warning and information pictures. The warning picture is loaded with the common
		/// set from the icons folder, and the information picture is loaded with the video set from
		/// alticons.
		/// </summary>
		private BitmapImage videoWarningImage;
		private BitmapImage videoInformationImage;
		/// <summary>
		/// Escalate-to-video and video-maybe pictures, each with idle, mouse-over and mouse-down
		/// states from the alticons folder.
		/// </summary>
		private BitmapImage escalateToVideoImage;
		private BitmapImage escalateToVideoImageMouseOver;
		private BitmapImage escalateToVideoImageMouseDown;
		private BitmapImage videoMaybeImage;
		private BitmapImage videoMaybeImageMouseOver;
		private BitmapImage videoMaybeImageMouseDown;
		/// <summary>
		/// Theme preview pictures. The default theme property is filled from the alttheme file and
		/// the lite theme property from the classictheme file.
		/// </summary>
		private BitmapImage galdeviaDefaultThemeImage;
		private BitmapImage galdeviaLiteThemeImage;
		/// <summary>
		/// Separator and phone type pictures (home, work, mobile, other). The phone type pictures
		/// are read from the alticons folder even though LoadImages calls their loader in the
		/// common section.
		/// </summary>
		private BitmapImage aSeparator;
		private BitmapImage homeImage;
		private BitmapImage workImage;
		private BitmapImage mobileImage;
		private BitmapImage otherImage;

		/// <summary>
		/// Message waiting indicator pictures for the no-message state, held in auto-properties and
		/// assigned by LoadMessageWaitingIndicatorImages.
		/// </summary>
		public BitmapImage NoMessageWaitingIdleImage { get; set; }
		public BitmapImage NoMessageWaitingMouseOverImage { get; set; }
		public BitmapImage NoMessageWaitingMouseDownImage { get; set; }

		/// <summary>
		/// Message waiting indicator pictures for the message-present state, loaded by the same
		/// method as the no-message set.
		/// </summary>
		public BitmapImage MessageWaitingIdleImage { get; set; }
		public BitmapImage MessageWaitingMouseOverImage { get; set; }
		public BitmapImage MessageWaitingMouseDownImage { get; set; }

		/// <summary>
		/// Collaboration button pictures, held in auto-properties. No method in this class assigns
		/// them, so they keep whatever value a caller sets.
		/// </summary>
		public BitmapImage CollabIdleImage { get; set; }
		public BitmapImage CollabMOImage { get; set; }
		public BitmapImage CollabMDImage { get; set; }

		/// <summary>
		/// Toast phone picture, an auto-property that no method in this class assigns.
		/// </summary>
		public BitmapImage ToastPhoneImage { get; set; }

		/// <summary>
		/// Popup pictures for the phone mode choices. Only TeleCommuterPopupImage is assigned here,
		/// by LoadCommonSettingsPanelImages; the others hold whatever callers set.
		/// </summary>
		public BitmapImage DeskPhoneImagePopupImage { get; set; }
		public BitmapImage DeskPhoneImagePopupImageSel { get; set; }
		public BitmapImage ComputerImagePopupImage { get; set; }
		public BitmapImage ComputerImagePopupImageSel { get; set; }
		public BitmapImage TeleCommuterPopupImage { get; set; }
		public BitmapImage TeleCommuterPopupImageSel { get; set; }

		#endregion

		/// <summary>
		/// Prefix prepended to every log line written by this class, so its entries can be picked
		/// out of the shared log.
		/// </summary>
		private const string LOGTAG = "AlternativeImageStore: ";
		/// <summary>
		/// Bootstrapper passed to the constructor. After the constructor runs, only the
		/// configuration manager taken from it is used.
		/// </summary>
		private LyncBootstrapper myBootstrapper;
		/// <summary>
		/// Configuration manager whose IconAssembly value names the assembly that every image URI
		/// points into. It is read once for each URI while the images load, not once at
		/// construction.
		/// </summary>
		private IConfigurationDataManager myConfigurationDataManager;

		#region "Constructor"
		/// <summary>
		/// Captures the bootstrapper's configuration manager but loads nothing. The images are
		/// built only when Initialize runs, so the bootstrapper's ConfigurationDataManager must
		/// already be non-null here, or every loader fails later.
		/// </summary>
		public LyncAltImageStore(LyncBootstrapper bootstrapper)
		{
			myBootstrapper = bootstrapper;
			// Only the manager reference is stored. Its IconAssembly value is read at load time,
			// so a change to that value between construction and Initialize is picked up.
			myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
		}
		#endregion

		#region " IManageable Implementation"

		/// <summary>
		/// Entry point that fills the store. The logger is resolved through the global service
		/// locator, so a locator with ILogger registered must be in place before this runs. Nothing
		/// catches errors from the loaders, so any exception they raise propagates to the caller
		/// and leaves the loaders that follow it unrun. Calling this again builds fresh instances
		/// and replaces every field loaded the first time.
		/// </summary>
		public void Initialize()
		{
			ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Load all images files.");
			// All decoding happens here, on the calling thread. The BitmapImage objects are never
			// frozen, so WPF ties them to this thread, and other threads cannot use them.
			LoadImages();
		}

		/// <summary>
		/// Part of the interface contract but not backed by a field: the getter always returns null
		/// and the setter discards the value, so a caller that assigns and then reads back gets
		/// null.
		/// </summary>
		public BitmapImage VideoImage { get { return null; } set { } }

		/// <summary>
		/// The three contact button states follow the same pattern as VideoImage: they always read
		/// as null and ignore assignment.
		/// </summary>
		public BitmapImage ContactIdleImage { get { return null; } set { } }

		public BitmapImage ContactMOImage { get { return null; } set { } }

		public BitmapImage ContactMDImage { get { return null; } set { } }

		/// <summary>
		/// Theme preview properties, filled by LoadAlternativeGeneralImages. The setter replaces
		/// the stored instance and does not reload anything.
		/// </summary>
		public BitmapImage GaldeviaDefaultThemeImage { get { return galdeviaDefaultThemeImage; } set { galdeviaDefaultThemeImage = value; } }

		public BitmapImage GaldeviaLiteThemeImage { get { return galdeviaLiteThemeImage; } set { galdeviaLiteThemeImage = value; } }

		/// <summary>
		/// End call states from the alticons folder. The idle state reads the endcall2 file, while
		/// the mouse-over and mouse-down states read endcallMO and endcallMD.
		/// </summary>
		public BitmapImage EndCallImage { get { return endCallImage; } set { endCallImage = value; } }

		public BitmapImage EndCallImageMouseOver { get { return endCallImageMouseOver; } set { endCallImageMouseOver = value; } }

		public BitmapImage EndCallImageMouseDown { get { return endCallImageMouseDown; } set { endCallImageMouseDown = value; } }

		/// <summary>
		/// Close picture for the dial pad, read from the CloseDialPad file in the icons folder.
		/// </summary>
		public BitmapImage DialPadKeyCloseImage { get { return dialPadKeyCloseImage; } set { dialPadKeyCloseImage = value; } }

		/// <summary>
		/// Idle dial pad key pictures for 0 to 9, star and sharp, read from the B-prefixed files in
		/// the icons folder. For example, key 5 reads B5.png.
		/// </summary>
		public BitmapImage DialPadKey0Image { get { return dialPadKey0Image; } set { dialPadKey0Image = value; } }

		public BitmapImage DialPadKey1Image { get { return dialPadKey1Image; } set { dialPadKey1Image = value; } }

		public BitmapImage DialPadKey2Image { get { return dialPadKey2Image; } set { dialPadKey2Image = value; } }

		public BitmapImage DialPadKey3Image { get { return dialPadKey3Image; } set { dialPadKey3Image = value; } }

		public BitmapImage DialPadKey4Image { get { return dialPadKey4Image; } set { dialPadKey4Image = value; } }

		public BitmapImage DialPadKey5Image { get { return dialPadKey5Image; } set { dialPadKey5Image = value; } }

		public BitmapImage DialPadKey6Image { get { return dialPadKey6Image; } set { dialPadKey6Image = value; } }

		public BitmapImage DialPadKey7Image { get { return dialPadKey7Image; } set { dialPadKey7Image = value; } }

		public BitmapImage DialPadKey8Image { get { return dialPadKey8Image; } set { dialPadKey8Image = value; } }

		public BitmapImage DialPadKey9Image { get { return dialPadKey9Image; } set { dialPadKey9Image = value; } }

		public BitmapImage DialPadKeyStarImage { get { return dialPadKeyStarImage; } set { dialPadKeyStarImage = value; } }

		public BitmapImage DialPadKeySharpImage { get { return dialPadKeySharpImage; } set { dialPadKeySharpImage = value; } }

		/// <summary>
		/// Pressed dial pad key pictures. Key 5 reads B5_pressed.png, and star reads
		/// Bstar_pressed.png.
		/// </summary>
		public BitmapImage DialPadKey0PressImage { get { return dialPadKey0PressImage; } set { dialPadKey0PressImage = value; } }

		public BitmapImage DialPadKey1PressImage { get { return dialPadKey1PressImage; } set { dialPadKey1PressImage = value; } }

		public BitmapImage DialPadKey2PressImage { get { return dialPadKey2PressImage; } set { dialPadKey2PressImage = value; } }

		public BitmapImage DialPadKey3PressImage { get { return dialPadKey3PressImage; } set { dialPadKey3PressImage = value; } }

		public BitmapImage DialPadKey4PressImage { get { return dialPadKey4PressImage; } set { dialPadKey4PressImage = value; } }

		public BitmapImage DialPadKey5PressImage { get { return dialPadKey5PressImage; } set { dialPadKey5PressImage = value; } }

		public BitmapImage DialPadKey6PressImage { get { return dialPadKey6PressImage; } set { dialPadKey6PressImage = value; } }

		public BitmapImage DialPadKey7PressImage { get { return dialPadKey7PressImage; } set { dialPadKey7PressImage = value; } }

		public BitmapImage DialPadKey8PressImage { get { return dialPadKey8PressImage; } set { dialPadKey8PressImage = value; } }

		public BitmapImage DialPadKey9PressImage { get { return dialPadKey9PressImage; } set { dialPadKey9PressImage = value; } }

		public BitmapImage DialPadKeyStarPressImage { get { return dialPadKeyStarPressImage; } set { dialPadKeyStarPressImage = value; } }

		public BitmapImage DialPadKeySharpPressImage { get { return dialPadKeySharpPressImage; } set { dialPadKeySharpPressImage = value; } }

		/// <summary>
		/// Rollover dial pad key pictures. Key 5 reads B5_rollover.png, and sharp reads
		/// Bsharp_rollover.png.
		/// </summary>
		public BitmapImage DialPadKey0RolloverImage { get { return dialPadKey0RolloverImage; } set { dialPadKey0RolloverImage = value; } }

		public BitmapImage DialPadKey1RolloverImage { get { return dialPadKey1RolloverImage; } set { dialPadKey1RolloverImage = value; } }

		public BitmapImage DialPadKey2RolloverImage { get { return dialPadKey2RolloverImage; } set { dialPadKey2RolloverImage = value; } }

		public BitmapImage DialPadKey3RolloverImage { get { return dialPadKey3RolloverImage; } set { dialPadKey3RolloverImage = value; } }

		public BitmapImage DialPadKey4RolloverImage { get { return dialPadKey4RolloverImage; } set { dialPadKey4RolloverImage = value; } }

		public BitmapImage DialPadKey5RolloverImage { get { return dialPadKey5RolloverImage; } set { dialPadKey5RolloverImage = value; } }

		public BitmapImage DialPadKey6RolloverImage { get { return dialPadKey6RolloverImage; } set { dialPadKey6RolloverImage = value; } }

		public BitmapImage DialPadKey7RolloverImage { get { return dialPadKey7RolloverImage; } set { dialPadKey7RolloverImage = value; } }

		public BitmapImage DialPadKey8RolloverImage { get { return dialPadKey8RolloverImage; } set { dialPadKey8RolloverImage = value; } }

		public BitmapImage DialPadKey9RolloverImage { get { return dialPadKey9RolloverImage; } set { dialPadKey9RolloverImage = value; } }

		public BitmapImage DialPadKeyStarRolloverImage { get { return dialPadKeyStarRolloverImage; } set { dialPadKeyStarRolloverImage = value; } }

		public BitmapImage DialPadKeySharpRolloverImage { get { return dialPadKeySharpRolloverImage; } set { dialPadKeySharpRolloverImage = value; } }

		/// <summary>
		/// Exposes the galdeviaLogoImage field. The property name has no second o, so code
		/// elsewhere must use this exact spelling.
		/// </summary>
		public BitmapImage GaldeviaLogImage { get { return galdeviaLogoImage; } set { galdeviaLogoImage = value; } }

		/// <summary>
		/// Phone button pictures loaded in the common settings group. The small button has only the
		/// idle and mouse-over states.
		/// </summary>
		public BitmapImage BigPhoneButtonImage { get { return bigPhoneButtonImage; } set { bigPhoneButtonImage = value; } }

		public BitmapImage SmallPhoneButtonImage { get { return smallPhoneButtonImage; } set { smallPhoneButtonImage = value; } }

		public BitmapImage SmallPhoneButtonMouseoverImage { get { return smallPhoneButtonMouseoverImage; } set { smallPhoneButtonMouseoverImage = value; } }

		/// <summary>
		/// Settings button states. The Selected and SelectedMouseOver properties map to the
		/// settingsImageSEL and settingsImageSELMO fields, read from settingsSEL.png and
		/// settingsSELMO.png.
		/// </summary>
		public BitmapImage SettingsImage { get { return settingsImage; } set { settingsImage = value; } }

		public BitmapImage SettingsImageMouseOver { get { return settingsImageMouseOver; } set { settingsImageMouseOver = value; } }

		public BitmapImage SettingsImageMouseDown { get { return settingsImageMouseDown; } set { settingsImageMouseDown = value; } }

		public BitmapImage SettingsImageSelected { get { return settingsImageSEL; } set { settingsImageSEL = value; } }

		public BitmapImage SettingsImageSelectedMouseOver { get { return settingsImageSELMO; } set { settingsImageSELMO = value; } }

		/// <summary>
		/// Desk phone mode states, read from the deskphone files. The same files also feed the
		/// telecommuter properties through separate BitmapImage instances.
		/// </summary>
		public BitmapImage DeskPhoneImage { get { return deskPhoneImage; } set { deskPhoneImage = value; } }

		public BitmapImage DeskPhoneImageMouseOver { get { return deskPhoneImageMouseOver; } set { deskPhoneImageMouseOver = value; } }

		public BitmapImage DeskPhoneImageMouseDown { get { return deskPhoneImageMouseDown; } set { deskPhoneImageMouseDown = value; } }

		public BitmapImage DeskPhoneImageSelected { get { return deskPhoneImageSEL; } set { deskPhoneImageSEL = value; } }

		public BitmapImage DeskPhoneImageSelectedMouseOver { get { return deskPhoneImageSELMO; } set { deskPhoneImageSELMO = value; } }

		/// <summary>
		/// Computer mode states: idle, mouse-over and mouse-down, then selected and
		/// selected-mouse-over further below.
		/// </summary>
		public BitmapImage UseComputerImage { get { return useComputerImage; } set { useComputerImage = value; } }

		public BitmapImage UseComputerImageMouseOver { get { return useComputerImageMouseOver; } set { useComputerImageMouseOver = value; } }

		public BitmapImage UseComputerImageMouseDown { get { return useComputerImageMouseDown; } set { useComputerImageMouseDown = value; } }

		/// <summary>
		/// Telecommuter mode states. Each returns its own instance decoded from the matching desk
		/// phone file, so replacing one of them leaves the desk phone properties unchanged.
		/// </summary>
		public BitmapImage UseTelecommuterImage { get { return useTelecommuterImage; } set { useTelecommuterImage = value; } }

		public BitmapImage UseTelecommuterImageMouseDown { get { return useTelecommuterImageMouseDown; } set { useTelecommuterImageMouseDown = value; } }

		public BitmapImage UseTelecommuterImageMouseOver { get { return useTelecommuterImageMouseOver; } set { useTelecommuterImageMouseOver = value; } }

		public BitmapImage UseComputerImageSelected { get { return useComputerImageSelected; } set { useComputerImageSelected = value; } }

		/// <summary>
		/// Disconnected and connecting status pictures, read from the Disconnected, Disconnected-MO
		/// and Connecting files in the icons folder.
		/// </summary>
		public BitmapImage UseDisconnectedImageSelected { get { return useDisconnectedImageSelected; } set { useDisconnectedImageSelected = value; } }

		public BitmapImage UseConnectingImage { get { return useConnectingImage; } set { useConnectingImage = value; } }

		public BitmapImage UseDisconnectedImageMouseOver { get { return useDisconnectedImageMouseOver; } set { useDisconnectedImageMouseOver = value; } }

		public BitmapImage UseComputerImageSelectedMouseOver { get { return useComputerImageSelectedMouseOver; } set { useComputerImageSelectedMouseOver = value; } }

		/// <summary>
		/// Conference picture for contact cards, read from conf.png in the icons folder, not from
		/// the alticons conference button set.
		/// </summary>
		public BitmapImage ContactCardConfImage { get { return contactCardConfImage; } set { contactCardConfImage = value; } }

		/// <summary>
		/// Dial pad toggle button states from the alticons folder. The Selected state reads
		/// dialpadSel.png.
		/// </summary>
		public BitmapImage DialPadImage { get { return dialPadImage; } set { dialPadImage = value; } }

		public BitmapImage DialPadImageMouseOver { get { return dialPadImageMouseOver; } set { dialPadImageMouseOver = value; } }

		public BitmapImage DialPadImageMouseDown { get { return dialPadImageMouseDown; } set { dialPadImageMouseDown = value; } }

		public BitmapImage DialPadImageSelected { get { return dialPadImageSelected; } set { dialPadImageSelected = value; } }

		/// <summary>
		/// Hold states. The idle state reads holdcall1.png, and the ON state is the picture for a
		/// call already on hold.
		/// </summary>
		public BitmapImage HoldCallImage { get { return holdCallImage; } set { holdCallImage = value; } }

		public BitmapImage HoldCallImageMouseOver { get { return holdCallImageMouseOver; } set { holdCallImageMouseOver = value; } }

		public BitmapImage HoldCallImageON { get { return holdCallImageON; } set { holdCallImageON = value; } }

		/// <summary>
		/// Mute and unmute pictures. Unmute has idle, mouse-over and ON, and mute has idle and
		/// mouse-over.
		/// </summary>
		public BitmapImage UnmuteImage { get { return unmuteImage; } set { unmuteImage = value; } }

		public BitmapImage MuteImage { get { return muteImage; } set { muteImage = value; } }

		public BitmapImage UnmuteImageMouseOver { get { return unmuteImageMouseOver; } set { unmuteImageMouseOver = value; } }

		public BitmapImage UnmuteImageON { get { return unmuteImageON; } set { unmuteImageON = value; } }

		public BitmapImage MuteImageMouseOver { get { return muteImageMouseOver; } set { muteImageMouseOver = value; } }

		/// <summary>
		/// Conference button states from the alticons folder.
		/// </summary>
		public BitmapImage ConferenceImage { get { return conferenceImage; } set { conferenceImage = value; } }

		public BitmapImage ConferenceImageMouseOver { get { return conferenceImageMouseOver; } set { conferenceImageMouseOver = value; } }

		public BitmapImage ConferenceImageMouseDown { get { return conferenceImageMouseDown; } set { conferenceImageMouseDown = value; } }

		/// <summary>
		/// Toast pictures: accept, decline and background, all read from alticons.
		/// </summary>
		public BitmapImage ToastAcceptImage { get { return toastAcceptImage; } set { toastAcceptImage = value; } }

		public BitmapImage ToastDeclineImage { get { return toastDeclineImage; } set { toastDeclineImage = value; } }

		public BitmapImage ToastBkgImage { get { return toastBkgImage; } set { toastBkgImage = value; } }

		/// <summary>
		/// Vertical bar picture, read from VerticalBar.png in alticons.
		/// </summary>
		public BitmapImage VerticalBarImage { get { return verticalBarImage; } set { verticalBarImage = value; } }

		/// <summary>
		/// Make call states. The idle state reads makecall1.png, and the others read the
		/// Makecall-prefixed files.
		/// </summary>
		public BitmapImage MakeCallImage { get { return makeCallImage; } set { makeCallImage = value; } }

		public BitmapImage MakeCallImageMouseOver { get { return makeCallImageMouseOver; } set { makeCallImageMouseOver = value; } }

		public BitmapImage MakeCallImageMouseDown { get { return makeCallImageMouseDown; } set { makeCallImageMouseDown = value; } }

		/// <summary>
		/// Transfer call states, plus the extend call picture, which has a single state.
		/// </summary>
		public BitmapImage TransferCallImage { get { return transferCallImage; } set { transferCallImage = value; } }

		public BitmapImage ExtendCallImage { get { return extendCallImage; } set { extendCallImage = value; } }

		public BitmapImage TransferCallImageMouseOver { get { return transferCallImageMouseOver; } set { transferCallImageMouseOver = value; } }

		public BitmapImage TransferCallImageMouseDown { get { return transferCallImageMouseDown; } set { transferCallImageMouseDown = value; } }

		/// <summary>
		/// Speaker states. SpeakDisabledImage reads speaker_disabled.png, and the on and muted sets
		/// read the speakeron and speakermuted files.
		/// </summary>
		public BitmapImage SpeakDisabledImage { get { return speakDisabledImage; } set { speakDisabledImage = value; } }

		public BitmapImage SpeakOnImage { get { return speakOnImage; } set { speakOnImage = value; } }

		public BitmapImage SpeakOnImageMouseOver { get { return speakOnImageMouseOver; } set { speakOnImageMouseOver = value; } }

		public BitmapImage SpeakOnImageMouseDown { get { return speakOnImageMouseDown; } set { speakOnImageMouseDown = value; } }

		public BitmapImage SpeakMutedImage { get { return speakMutedImage; } set { speakMutedImage = value; } }

		public BitmapImage SpeakMutedImageMouseOver { get { return speakMutedImageMouseOver; } set { speakMutedImageMouseOver = value; } }

		public BitmapImage SpeakMutedImageMouseDown { get { return speakMutedImageMouseDown; } set { speakMutedImageMouseDown = value; } }

		public BitmapImage SpeakMutedImageON { get { return speakMutedImageON; } set { speakMutedImageON = value; } }

		/// <summary>
		/// Arrow and disclosure pictures from the alticons folder.
		/// </summary>
		public BitmapImage ArrowImage { get { return arrowImage; } set { arrowImage = value; } }

		public BitmapImage DisclosureImage { get { return disclosureImage; } set { disclosureImage = value; } }

		public BitmapImage DisclosureImageSelected { get { return disclosureImageSelected; } set { disclosureImageSelected = value; } }

		/// <summary>
		/// Forwarding states. ForwardingImage and ForwardingOffImage map to the underscore-named
		/// fields loaded from forwarding.png and forwarding_off.png.
		/// </summary>
		public BitmapImage ForwardingImage { get { return forwarding; } set { forwarding = value; } }

		public BitmapImage ForwardingOffImage { get { return forwarding_off; } set { forwarding_off = value; } }

		public BitmapImage ForwardingImageMouseOver { get { return forwardingImageMouseOver; } set { forwardingImageMouseOver = value; } }

		public BitmapImage ForwardingImageMouseDown { get { return forwardingImageMouseDown; } set { forwardingImageMouseDown = value; } }

		public BitmapImage ForwardingImageSelected { get { return forwardingImageSelected; } set { forwardingImageSelected = value; } }

		public BitmapImage ForwardingImageSelectedMouseOver { get { return forwardingImageSelectedMouseOver; } set { forwardingImageSelectedMouseOver = value; } }

		/// <summary>
		/// Voice mail forwarding states, backed by forwarding_voicemail and the forwardingVoiceMail
		/// fields and read from the forwarding_voicemail files in the icons folder.
		/// </summary>
		public BitmapImage ForwardingVoiceMailImage { get { return forwarding_voicemail; } set { forwarding_voicemail = value; } }

		public BitmapImage ForwardingVoiceMailImageMouseDown { get { return forwardingVoiceMailImageMouseDown; } set { forwardingVoiceMailImageMouseDown = value; } }

		public BitmapImage ForwardingVoiceMailImageMouseOver { get { return forwardingVoiceMailImageMouseOver; } set { forwardingVoiceMailImageMouseOver = value; } }

		public BitmapImage ForwardingVoiceMailImageSelected { get { return forwardingVoiceMailImageSelected; } set { forwardingVoiceMailImageSelected = value; } }

		public BitmapImage ForwardingVoiceMailImageSelectedMouseOver { get { return forwardingVoiceMailImageSelectedMouseOver; } set { forwardingVoiceMailImageSelectedMouseOver = value; } }

		/// <summary>
		/// Disclaimer picture. It holds a separate instance decoded from the video warning file.
		/// </summary>
		public BitmapImage DisclaimerImage { get { return disclaimerImage; } set { disclaimerImage = value; } }

		/// <summary>
		/// Cancel button states, read from Cancel.png, CancelMO.png and CancelMD.png in the icons
		/// folder.
		/// </summary>
		public BitmapImage CancelBImage { get { return cancelBImage; } set { cancelBImage = value; } }

		public BitmapImage CancelBMOImage { get { return cancelBMOImage; } set { cancelBMOImage = value; } }

		public BitmapImage CancelBMDImage { get { return cancelBMDImage; } set { cancelBMDImage = value; } }

		/// <summary>
		/// Picture for the no-camera case, read from videoNoCamera.PNG in alticons.
		/// </summary>
		public BitmapImage NoCameraImage { get { return noCameraImage; } set { noCameraImage = value; } }

		/// <summary>
		/// Active video states, read from the videoActive files.
		/// </summary>
		public BitmapImage VideoActiveImage { get { return videoActiveImage; } set { videoActiveImage = value; } }

		public BitmapImage VideoActiveImageMouseOver { get { return videoActiveImageMouseOver; } set { videoActiveImageMouseOver = value; } }

		public BitmapImage VideoActiveImageMouseDown { get { return videoActiveImageMouseDown; } set { videoActiveImageMouseDown = value; } }

		/// <summary>
		/// Inactive video picture, read from videoPending.PNG.
		/// </summary>
		public BitmapImage VideoInactiveImage { get { return videoInactiveImage; } set { videoInactiveImage = value; } }

		/// <summary>
		/// Video mute states, including ON, read from the videoPause files.
		/// </summary>
		public BitmapImage VideoMuteImage { get { return videoMuteImage; } set { videoMuteImage = value; } }

		public BitmapImage VideoMuteImageMouseOver { get { return videoMuteImageMouseOver; } set { videoMuteImageMouseOver = value; } }

		public BitmapImage VideoMuteImageMouseDown { get { return videoMuteImageMouseDown; } set { videoMuteImageMouseDown = value; } }

		public BitmapImage VideoMuteImageON { get { return videoMuteImageON; } set { videoMuteImageON = value; } }

		/// <summary>
		/// Video close states.
		/// </summary>
		public BitmapImage VideoCloseImage { get { return videoCloseImage; } set { videoCloseImage = value; } }

		public BitmapImage VideoCloseImageMouseOver { get { return videoCloseImageMouseOver; } set { videoCloseImageMouseOver = value; } }

		public BitmapImage VideoCloseImageMouseDown { get { return videoCloseImageMouseDown; } set { videoCloseImageMouseDown = value; } }

		/// <summary>
		/// Video paused indicator, read from videoPaused.png.
		/// </summary>
		public BitmapImage VideoPausedImage { get { return videoPausedImage; } set { videoPausedImage = value; } }

		/// <summary>
		/// Chevron variants. Each property returns its own field, filled by
		/// LoadAlternativeGeneralImages.
		/// </summary>
		public BitmapImage ChevronImage { get { return chevronImage; } set { chevronImage = value; } }

		public BitmapImage ChevronAltImage { get { return chevronAltImage; } set { chevronAltImage = value; } }

		public BitmapImage ChevronAltBlackImage { get { return chevronAltBlackImage; } set { chevronAltBlackImage = value; } }

		public BitmapImage ChevronImageMouseOver { get { return chevronImageMouseOver; } set { chevronImageMouseOver = value; } }

		public BitmapImage ChevronImageMouseDown { get { return chevronImageMouseDown; } set { chevronImageMouseDown = value; } }

		public BitmapImage ChevronGreenImage { get { return chevronGreenImage; } set { chevronGreenImage = value; } }

		public BitmapImage ChevronGreenImageMouseOver { get { return chevronGreenImageMouseOver; } set { chevronGreenImageMouseOver = value; } }

		public BitmapImage ChevronGreenImageMouseDown { get { return chevronGreenImageMouseDown; } set { chevronGreenImageMouseDown = value; } }

		/// <summary>
		/// The video warning picture is loaded in the common settings group from the icons folder,
		/// and the information picture is loaded in the video group from alticons.
		/// </summary>
		public BitmapImage VideoWarningImage { get { return videoWarningImage; } set { videoWarningImage = value; } }

		public BitmapImage VideoInformationImage { get { return videoInformationImage; } set { videoInformationImage = value; } }

		/// <summary>
		/// Escalate-to-video states, read from the MakeVideoCall files.
		/// </summary>
		public BitmapImage EscalateToVideoImage { get { return escalateToVideoImage; } set { escalateToVideoImage = value; } }

		public BitmapImage EscalateToVideoImageMouseOver { get { return escalateToVideoImageMouseOver; } set { escalateToVideoImageMouseOver = value; } }

		public BitmapImage EscalateToVideoImageMouseDown { get { return escalateToVideoImageMouseDown; } set { escalateToVideoImageMouseDown = value; } }

		/// <summary>
		/// Video-maybe states, read from the VideoMaybe files.
		/// </summary>
		public BitmapImage VideoMaybeImage { get { return videoMaybeImage; } set { videoMaybeImage = value; } }

		public BitmapImage VideoMaybeImageMouseOver { get { return videoMaybeImageMouseOver; } set { videoMaybeImageMouseOver = value; } }

		public BitmapImage VideoMaybeImageMouseDown { get { return videoMaybeImageMouseDown; } set { videoMaybeImageMouseDown = value; } }

		/// <summary>
		/// Separator picture, read from ASeparator.png in alticons.
		/// </summary>
		public BitmapImage ASeparator { get { return aSeparator; } set { aSeparator = value; } }

		/// <summary>
		/// Phone type pictures for home, work, mobile and other numbers, filled by
		/// LoadPhoneTypeImages.
		/// </summary>
		public BitmapImage HomeImage { get { return homeImage; } set { homeImage = value; } }

		public BitmapImage WorkImage { get { return workImage; } set { workImage = value; } }

		public BitmapImage MobileImage { get { return mobileImage; } set { mobileImage = value; } }

		public BitmapImage OtherImage { get { return otherImage; } set { otherImage = value; } }

		/// <summary>
		/// Same pattern as VideoImage: always reads as null and discards assignment.
		/// </summary>
		public BitmapImage RetrieveCallImage { get { return null; } set { } }

		/// <summary>
		/// Reports success without changing any state, and the images stay loaded.
		/// </summary>
		public bool Enable()
		{
			return true;
		}

		/// <summary>
		/// Reports success without releasing anything, so the loaded images stay reachable through
		/// the properties.
		/// </summary>
		public bool Disable()
		{
			return true;
		}
		#endregion

		#region "Members"

		/// <summary>
		/// Runs every group loader once. The groups write disjoint fields, so their order does not
		/// change any result. A failure in one group stops the groups after it.
		/// </summary>
		private void LoadImages()
		{
			// Common groups, mostly read from the icons folder. The phone type group is the
			// exception and reads from alticons.
			LoadCommonDialPadKeyImages();
			LoadCommonSettingsPanelImages();
			LoadCommonForwardingImages();
			LoadPhoneTypeImages();
			LoadMessageWaitingIndicatorImages();

			//alt only images
			LoadAlternativeCallControlImages();
			// Groups that exist only in this store and read from the alticons folder.
			LoadAlternativeGeneralImages();
			LoadAlternativeVideoImages();
		}

		/// <summary>
		/// Loads the settings panel, phone mode, status and phone button pictures from the icons
		/// folder, plus the video warning and disclaimer pictures.
		/// </summary>
		private void LoadCommonSettingsPanelImages()
		{
			// Typical URI: with an IconAssembly value of Icons, this builds
			// /Icons;component/icons/galdevia.png, a WPF pack reference to a resource compiled
			// into the assembly named Icons.
			galdeviaLogoImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/galdevia.png",
					UriKind.Relative));

			// The settings states follow a suffix scheme: no suffix for idle, MD for mouse down,
			// MO for mouse over, SEL for selected and SELMO for selected with mouse over.
			settingsImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/settings.png",
					UriKind.Relative));

			settingsImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/settingsMD.png",
					UriKind.Relative));

			settingsImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/settingsMO.png",
					UriKind.Relative));

			settingsImageSEL = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/settingsSEL.png",
					UriKind.Relative));

			settingsImageSELMO = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/settingsSELMO.png",
					UriKind.Relative));

			// The desk phone states use the same suffix scheme as the settings states.
			deskPhoneImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphone.png",
					UriKind.Relative));

			deskPhoneImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneMO.png",
					UriKind.Relative));

			deskPhoneImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneMD.png",
					UriKind.Relative));

			deskPhoneImageSEL = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneSEL.png",
					UriKind.Relative));

			deskPhoneImageSELMO = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneSELMO.png",
					UriKind.Relative));

			// The computer mode states use the same suffix scheme, written out as useComputerMO,
			// useComputerMD and so on.
			useComputerImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputer.png",
					UriKind.Relative));

			useComputerImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputerMO.png",
					UriKind.Relative));

			useComputerImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputerMD.png",
					UriKind.Relative));

			useComputerImageSelected = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputerSEL.png",
					UriKind.Relative));

			useComputerImageSelectedMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputerSELMO.png",
					UriKind.Relative));

			// The telecommuter idle state reuses the desk phone file, so it looks the same as
			// DeskPhoneImage but is decoded into its own instance.
			useTelecommuterImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphone.png",
					UriKind.Relative));

			// TeleCommuterPopupImage shares this exact instance, so both properties return the
			// same object until one of them is reassigned.
			TeleCommuterPopupImage = useTelecommuterImage;

			// The telecommuter mouse-over and mouse-down states also come from the desk phone
			// files.
			useTelecommuterImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneMO.png",
					UriKind.Relative));

			useTelecommuterImageMouseDown = CreateTargetBitmapImage(new
			   Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneMD.png",
				   UriKind.Relative));

			contactCardConfImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/conf.png",
					UriKind.Relative));

			// The disclaimer and the video warning picture both point at the VideoWarning file.
			// The two lines differ only in the case of the extension, and each produces its own
			// BitmapImage.
			disclaimerImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoWarning.png",
					UriKind.Relative));

			videoWarningImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoWarning.PNG",
					UriKind.Relative));

			// The big phone button picture comes from the toastAccept file in the icons folder.
			bigPhoneButtonImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/toastAccept.PNG",
					UriKind.Relative));

			// Small phone button pictures for the idle and mouse-over states.
			smallPhoneButtonImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/SmallPhoneIcon.PNG",
					 UriKind.Relative));

			smallPhoneButtonMouseoverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/SmallPhoneMouseOverIcon.PNG",
					 UriKind.Relative));

			// Disconnected and connecting status pictures. The disconnected files use a -MO suffix
			// rather than a plain MO suffix.
			useDisconnectedImageSelected = CreateTargetBitmapImage(new
			   Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Disconnected.png",
					UriKind.Relative));

			useDisconnectedImageMouseOver = CreateTargetBitmapImage(new
			   Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Disconnected-MO.png",
					UriKind.Relative));

			useConnectingImage = CreateTargetBitmapImage(new
				 Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Connecting.png",
					UriKind.Relative));
		}

		/// <summary>
		/// Loads the call forwarding, voice mail forwarding and cancel button pictures, all from
		/// the icons folder.
		/// </summary>
		private void LoadCommonForwardingImages()
		{
			// Plain forwarding states use the MO, MD, SEL and SELMO suffixes.
			forwarding = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding.png",
					UriKind.Relative));

			forwardingImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwardingMO.png",
					UriKind.Relative));

			forwardingImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwardingMD.png",
					UriKind.Relative));

			forwardingImageSelected = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwardingSEL.png",
					UriKind.Relative));

			forwardingImageSelectedMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwardingSELMO.png",
					UriKind.Relative));

			// Forwarding off and voice mail forwarding idle pictures, read from underscore-named
			// files.
			forwarding_off = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_off.png",
					UriKind.Relative));

			forwarding_voicemail = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail.png",
					UriKind.Relative));

			// Voice mail forwarding states use hyphenated suffixes such as -MD, -MO and -ON,
			// unlike the plain forwarding set.
			forwardingVoiceMailImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-MD.png",
					UriKind.Relative));

			forwardingVoiceMailImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-MO.png",
					UriKind.Relative));

			forwardingVoiceMailImageSelected = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-ON.png",
					UriKind.Relative));

			forwardingVoiceMailImageSelectedMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-ONMD.png",
					UriKind.Relative));

			// Cancel button states use the MO and MD suffixes.
			cancelBImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Cancel.png",
					UriKind.Relative));

			cancelBMOImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CancelMO.png",
					UriKind.Relative));

			cancelBMDImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CancelMD.png",
					UriKind.Relative));
		}

		/// <summary>
		/// Loads the dial pad close picture and the three sets of twelve key pictures (idle,
		/// pressed, rollover), 37 images in all, from the icons folder.
		/// </summary>
		private void LoadCommonDialPadKeyImages()
		{
			dialPadKeyCloseImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CloseDialPad.png",
					UriKind.Relative));

			// Key files are named B plus the key label, so digit n reads Bn.png, and star and
			// sharp read Bstar.png and Bsharp.png.
			dialPadKey0Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B0.png",
					UriKind.Relative));

			dialPadKey1Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B1.png",
					UriKind.Relative));

			dialPadKey2Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B2.png",
					UriKind.Relative));

			dialPadKey3Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B3.png",
					UriKind.Relative));

			dialPadKey4Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B4.png",
					UriKind.Relative));

			dialPadKey5Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B5.png",
					UriKind.Relative));

			dialPadKey6Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B6.png",
					UriKind.Relative));

			dialPadKey7Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B7.png",
					UriKind.Relative));

			dialPadKey8Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B8.png",
					UriKind.Relative));

			dialPadKey9Image = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B9.png",
					UriKind.Relative));

			dialPadKeyStarImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bstar.png",
					UriKind.Relative));

			dialPadKeySharpImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bsharp.png",
					UriKind.Relative));

			// Pressed key files add a _pressed suffix, for example B0_pressed.png.
			dialPadKey0PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B0_pressed.png",
					UriKind.Relative));

			dialPadKey1PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B1_pressed.png",
					UriKind.Relative));

			dialPadKey2PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B2_pressed.png",
					UriKind.Relative));

			dialPadKey3PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B3_pressed.png",
					UriKind.Relative));

			dialPadKey4PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B4_pressed.png",
					UriKind.Relative));

			dialPadKey5PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B5_pressed.png",
					UriKind.Relative));

			dialPadKey6PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B6_pressed.png",
					UriKind.Relative));

			dialPadKey7PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B7_pressed.png",
					UriKind.Relative));

			dialPadKey8PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B8_pressed.png",
					UriKind.Relative));

			dialPadKey9PressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B9_pressed.png",
					UriKind.Relative));

			dialPadKeyStarPressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bstar_pressed.png",
					UriKind.Relative));

			dialPadKeySharpPressImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bsharp_pressed.png",
					UriKind.Relative));

			// Rollover key files add a _rollover suffix. The assignment order here differs from
			// the field order, which does not matter because each assignment is independent.
			dialPadKey1RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B1_rollover.png",
					UriKind.Relative));

			dialPadKey2RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B2_rollover.png",
					UriKind.Relative));

			dialPadKey3RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B3_rollover.png",
					UriKind.Relative));

			dialPadKey4RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B4_rollover.png",
					UriKind.Relative));

			dialPadKey5RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B5_rollover.png",
					UriKind.Relative));

			dialPadKey6RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B6_rollover.png",
					UriKind.Relative));

			dialPadKey7RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B7_rollover.png",
					UriKind.Relative));

			dialPadKey8RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B8_rollover.png",
					UriKind.Relative));

			dialPadKey9RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B9_rollover.png",
					UriKind.Relative));

			// Key 0 rollover is loaded after key 9, but it still lands in its own field.
			dialPadKey0RolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B0_rollover.png",
					UriKind.Relative));

			dialPadKeyStarRolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bstar_rollover.png",
					UriKind.Relative));

			dialPadKeySharpRolloverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bsharp_rollover.png",
					UriKind.Relative));

		}

		//alt only images
		private void LoadAlternativeCallControlImages()
		{
			// Loads the call control buttons (dial pad, conference, transfer, hold, mute, speaker,
			// end and make call), the toast pictures, the arrow and the disclosure pictures from
			// the alticons folder.
			dialPadImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/dialpad.png",
			   UriKind.Relative));

			dialPadImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/dialpadMO.png",
				UriKind.Relative));

			dialPadImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/dialpadMD.png",
				UriKind.Relative));

			dialPadImageSelected = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/dialpadSel.png",
				UriKind.Relative));

			conferenceImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/conference.png",
				UriKind.Relative));

			conferenceImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/conferenceMO.png",
				UriKind.Relative));

			conferenceImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/conferenceMD.png",
				UriKind.Relative));

			transferCallImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/transfercall.png",
				UriKind.Relative));

			extendCallImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/extendcall.png",
				UriKind.Relative));

			transferCallImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/transfercallMO.png",
				UriKind.Relative));

			transferCallImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/transfercallMD.png",
				UriKind.Relative));

			// The hold idle state reads holdcall1.png, while the mouse-over and ON states read
			// holdcallMO and holdcallON.
			holdCallImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/holdcall1.png",
				UriKind.Relative));

			holdCallImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/holdcallMO.png",
				UriKind.Relative));
			// ON is the picture for a call already on hold. Hold has no mouse-down state.
			holdCallImageON = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/holdcallON.png",
				UriKind.Relative));


			// Unmute has idle, mouse-over and ON states, while mute below has only idle and
			// mouse-over.
			unmuteImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/Unmute.png",
				UriKind.Relative));

			unmuteImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/UnmuteMO.png",
				UriKind.Relative));

			unmuteImageON = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/UnmuteON.png",
				UriKind.Relative));

			muteImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/Mute.png",
				UriKind.Relative));

			muteImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/MuteMO.png",
				UriKind.Relative));

			// Speaker pictures: a single disabled state, then the speakeron and speakermuted sets
			// with MO and MD states, and an ON state for muted only.
			speakDisabledImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/speaker_disabled.png",
					 UriKind.Relative));

			speakOnImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/speakeron.png",
				UriKind.Relative));

			speakOnImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/speakeronMO.png",
				UriKind.Relative));

			speakOnImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/speakeronMD.png",
				UriKind.Relative));

			speakMutedImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/speakermuted.png",
				UriKind.Relative));

			speakMutedImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/speakermutedMO.png",
				UriKind.Relative));

			speakMutedImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/speakermutedMD.png",
				UriKind.Relative));

			speakMutedImageON = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/speakermutedON.png",
				UriKind.Relative));

			// The end call idle state reads endcall2.png, and its mouse-over and mouse-down states
			// read endcallMO and endcallMD.
			endCallImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/endcall2.png",
				UriKind.Relative));

			endCallImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/endcallMO.png",
				UriKind.Relative));

			endCallImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/endcallMD.png",
				UriKind.Relative));

			// Toast accept and decline pictures come from the alticons folder. The icons folder
			// toastAccept file is used separately, for BigPhoneButtonImage.
			toastAcceptImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/Accept.png",
					UriKind.Relative));

			toastDeclineImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/Decline.png",
					UriKind.Relative));

			toastBkgImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/ToastBkg.png",
					UriKind.Relative));

			// Vertical bar picture from the alticons folder.
			verticalBarImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/VerticalBar.png",
					UriKind.Relative));

			// The make call idle state reads makecall1.png, and its other states read
			// MakecallMO.png and MakecallMD.png.
			makeCallImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/makecall1.png",
				UriKind.Relative));

			makeCallImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/MakecallMO.png",
				UriKind.Relative));

			makeCallImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/MakecallMD.png",
				UriKind.Relative));

			// Arrow picture, followed by the disclosure idle and selected pictures.
			arrowImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/arrow.png",
				UriKind.Relative));

			disclosureImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/Disclosure.png",
				UriKind.Relative));

			disclosureImageSelected = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/DisclosureSelected.png",
				UriKind.Relative));
		}

		//alt only images
		private void LoadAlternativeVideoImages()
		{
			// Loads the video pictures from alticons. The names mix .PNG and .png extensions as
			// written, and each path is used exactly as given.
			noCameraImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoNoCamera.PNG",
					UriKind.Relative));

			// Video-maybe states use hyphenated suffixes: -Idle, -MO and -MD.
			videoMaybeImage = CreateTargetBitmapImage(new
			Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/VideoMaybe-Idle.png",
					UriKind.Relative));

			videoMaybeImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/VideoMaybe-MO.png",
						UriKind.Relative));

			videoMaybeImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/VideoMaybe-MD.png",
						UriKind.Relative));

			videoCloseImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoClose.png",
						UriKind.Relative));

			videoCloseImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoCloseMO.png",
						UriKind.Relative));

			videoCloseImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoCloseMD.png",
						UriKind.Relative));

			videoActiveImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoActive.PNG",
						UriKind.Relative));

			videoActiveImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoActiveMO.PNG",
						UriKind.Relative));

			videoActiveImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoActiveMD.PNG",
						UriKind.Relative));

			// The inactive video property is filled from the videoPending file.
			videoInactiveImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoPending.PNG",
						UriKind.Relative));

			// The video mute properties are filled from the videoPause files, including the ON
			// state from videoPauseON.PNG.
			videoMuteImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoPause.PNG",
						UriKind.Relative));

			videoMuteImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoPauseMO.PNG",
						UriKind.Relative));

			videoMuteImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoPauseMD.PNG",
						UriKind.Relative));

			videoMuteImageON = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoPauseON.PNG",
						UriKind.Relative));

			// Paused indicator, distinct from the pause button set above.
			videoPausedImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/videoPaused.png",
						UriKind.Relative));

			// Video information picture, read from VideoInfo.PNG.
			videoInformationImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/VideoInfo.PNG",
						UriKind.Relative));


			// Escalate-to-video states are read from the MakeVideoCall files, with -Idle, -MO and
			// -MD suffixes.
			escalateToVideoImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/MakeVideoCall-Idle.png",
						UriKind.Relative));

			escalateToVideoImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/MakeVideoCall-MO.png",
						UriKind.Relative));

			escalateToVideoImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/MakeVideoCall-MD.png",
						UriKind.Relative));
		}

		/// <summary>
		/// Loads the theme previews, the separator and the chevron variants from the alticons
		/// folder.
		/// </summary>
		private void LoadAlternativeGeneralImages()
		{
			// The default theme picture reads alttheme.png, and the lite theme picture reads
			// classictheme.png.
			galdeviaDefaultThemeImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/alttheme.png",
					UriKind.Relative));

			galdeviaLiteThemeImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/classictheme.png",
					UriKind.Relative));

			// Separator picture.
			aSeparator = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/ASeparator.png",
				UriKind.Relative));

			// Plain chevron states use the MO and MD suffixes.
			chevronImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/chevron.png",
				UriKind.Relative));

			chevronImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/chevronMO.png",
				UriKind.Relative));

			chevronImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/chevronMD.png",
				UriKind.Relative));

			// The alt and alt-black chevrons each have a single state.
			chevronAltImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/chevronAlt.png",
				UriKind.Relative));

			chevronAltBlackImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/chevronAltBlack.png",
				UriKind.Relative));

			// Green chevron states use the same MO and MD suffixes as the plain chevron.
			chevronGreenImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/chevronGreen.png",
				UriKind.Relative));

			chevronGreenImageMouseOver = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/chevronGreenMO.png",
				UriKind.Relative));

			chevronGreenImageMouseDown = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/chevronGreenMD.png",
				UriKind.Relative));
		}

		/// <summary>
		/// Loads one picture for each phone number type from the alticons folder, even though
		/// LoadImages calls this among the common loaders.
		/// </summary>
		private void LoadPhoneTypeImages()
		{
			// Home, work, mobile and other pictures are each read from a file named after the
			// type.
			homeImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/home.png",
				UriKind.Relative));

			workImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/work.png",
				UriKind.Relative));

			mobileImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/mobile.png",
				UriKind.Relative));

			otherImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/alticons/other.png",
				UriKind.Relative));
		}

		/// <summary>
		/// Fills the message waiting indicator auto-properties from the icons folder: three states
		/// for no message waiting and three for a message waiting.
		/// </summary>
		private void LoadMessageWaitingIndicatorImages()
		{
			// No-message states read NoMessageWaitingIdle, NoMessageWaitingMouseOver and
			// NoMessageWaitingMouseDown.
			NoMessageWaitingIdleImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/NoMessageWaitingIdle.png",
					UriKind.Relative));
			NoMessageWaitingMouseOverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/NoMessageWaitingMouseOver.png",
					UriKind.Relative));
			NoMessageWaitingMouseDownImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/NoMessageWaitingMouseDown.png",
					UriKind.Relative));

			// Message-present states read the files of the same names without the No prefix.
			MessageWaitingIdleImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MessageWaitingIdle.png",
					UriKind.Relative));
			MessageWaitingMouseOverImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MessageWaitingMouseOver.png",
					UriKind.Relative));
			MessageWaitingMouseDownImage = CreateTargetBitmapImage(new
				Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MessageWaitingMouseDown.png",
					UriKind.Relative));
		}

		/// <summary>
		/// Builds a BitmapImage for one URI. Every loader goes through this, so any change here
		/// affects all images. The object is not frozen, so it belongs to the calling thread.
		/// </summary>
		BitmapImage CreateTargetBitmapImage(Uri sURI)
		{
			// A new instance for each call, so two calls with the same URI, such as the desk phone
			// and telecommuter pictures, return separate objects.
			BitmapImage img = new BitmapImage();
			// The cache option must be set before EndInit, because a BitmapImage refuses changes
			// to its initialization properties once initialization has ended.
			img.CacheOption = BitmapCacheOption.Default;
			// BeginInit and EndInit bracket the property setup. UriSource has to be assigned
			// between them, or EndInit has no source to load from.
			img.BeginInit();
			// The relative pack URI is resolved against the application's pack base, so the
			// assembly named by IconAssembly must be loadable by the running application.
			img.UriSource = sURI;
			// EndInit completes initialization. Errors raised during loading propagate through the
			// calling loader and Initialize, because this method does not catch them.
			img.EndInit();
			// The caller stores this instance in a field or property, and the store keeps that
			// same reference to hand out until the next Initialize or a setter replaces it.
			return img;
		}

		#endregion
	}
}
