/*
 * Builds and holds the WPF bitmaps the add-in draws for button states, keypad keys, call-bar
 * controls and status indicators, each exposed as a read/write property. The constructor only
 * keeps the configuration manager taken from the bootstrapper. Initialize writes a log line
 * through the service locator's logger and then runs LoadImages, which calls the grouped loaders
 * and sets the remaining images itself. Every loader builds a relative pack URI from the
 * configured icon assembly name plus a path under icons/ and passes it to CreateTargetBitmapImage,
 * which returns a new bitmap. Until Initialize has run, every image property reads null, so
 * callers must initialize the store before asking it for images.
 */
using System;
using Framework;
using Framework.Widgets;
using Microsoft.Practices.Unity;
using System.Resources;
using System.Windows.Media.Imaging;


using Galdevia.UCA.CallControl.LyncAddInBase;

using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using System.Diagnostics;

namespace Lync2013Addin
{
    /// <summary>
    /// State is a large set of BitmapImage references that start null and are filled in by
    /// Initialize. Older images sit in private fields behind hand-written accessors, and newer
    /// groups use auto-properties, but the loaded images all sit behind plain get and set accessors
    /// that raise no change notice. A view that has already read or bound an image keeps the old
    /// object if a caller later assigns a new one.
    /// </summary>
    public class LyncImageStore : IImageStore, IManageable
    {
        /// <summary>
        /// Prefix placed in front of each message this class writes to the logger, so its entries
        /// can be told apart in a shared log; Initialize is the only place it is used.
        /// </summary>
        private const string LOGTAG = "LyncImageStore: ";
        /// <summary>
        /// Bootstrapper given to the constructor; the class reads only its configuration manager,
        /// and only once, during construction.
        /// </summary>
        private LyncBootstrapper myBootstrapper;
        /// <summary>
        /// Configuration manager captured at construction. Its IconAssembly value is read again for
        /// every image URI, so the assembly name in effect when Initialize runs decides where all
        /// icons load from.
        /// </summary>
        private IConfigurationDataManager myConfigurationDataManager;

        /// <summary>
        /// Older end-call button images for the resting, hover and pressed states, loaded in
        /// LoadCallControlImages from endcall2.png, endcallMO.png and endcallMD.png; the call bar
        /// uses its own separate CCBEndCall set.
        /// </summary>
        private BitmapImage endCallImage;
        private BitmapImage endCallImageMouseOver;
        private BitmapImage endCallImageMouseDown;
        /// <summary>
        /// Close image for the digit keypad, loaded alongside the key images from CloseDialPad.png;
        /// the keypad window's own close button uses the separate Dp images.
        /// </summary>
        private BitmapImage dialPadKeyCloseImage;

        /// <summary>
        /// Resting images of the twelve keypad keys, digits 0 to 9 plus star and sharp, loaded from
        /// B0.png through B9.png, Bstar.png and Bsharp.png.
        /// </summary>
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
        /// Pressed images of the same twelve keys; each file is the resting name with _pressed
        /// added, so B7.png pairs with B7_pressed.png.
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
        /// Hover images of the twelve keys, loaded from the _rollover files; each key therefore has
        /// three bitmaps, one per state, for 36 across the keypad.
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
        /// Logo bitmap; the property that exposes it carries a slightly different name from this
        /// field, so search for the field name when tracing its uses.
        /// </summary>
        private BitmapImage galdeviaLogoImage;
        private BitmapImage settingsImage;
        private BitmapImage settingsImageMouseOver;
        private BitmapImage settingsImageMouseDown;
        /// <summary>
        /// The SEL and SELMO fields back the SettingsImageSelected and
        /// SettingsImageSelectedMouseOver properties; the same short suffixes are used for the two
        /// desk-phone fields below.
        /// </summary>
        private BitmapImage settingsImageSEL;
        private BitmapImage settingsImageSELMO;
        /// <summary>
        /// Desk-phone mode button images. These are assigned twice in one load, first inside
        /// LoadModeImages and then again by LoadImages' own lines that follow it, with the same
        /// file names both times.
        /// </summary>
        private BitmapImage deskPhoneImage;
        private BitmapImage deskPhoneImageMouseOver;
        private BitmapImage deskPhoneImageMouseDown;
        private BitmapImage deskPhoneImageSEL;
        private BitmapImage deskPhoneImageSELMO;
        
        /// <summary>
        /// Computer-mode button images; the resting, pressed and selected images all come from
        /// CompMode-Active.png, while both hover states come from CompMode-MO.png.
        /// </summary>
        private BitmapImage useComputerImage;
        private BitmapImage useComputerImageMouseOver;
        private BitmapImage useComputerImageMouseDown;
        private BitmapImage useComputerImageSelected;
        private BitmapImage useComputerImageSelectedMouseOver;
        /// <summary>
        /// Connection-status images: Disconnected.png for the selected state, Disconnected-MO.png
        /// for hover, and Connecting.png while a connection is being made.
        /// </summary>
        private BitmapImage useDisconnectedImageSelected;
        private BitmapImage useConnectingImage;
        private BitmapImage useDisconnectedImageMouseOver;
        /// <summary>
        /// Telecommuter-mode images; resting and pressed both load PhoneMode-Idle.png, and hover
        /// loads PhoneMode-MO.png, the same hover file the desk-phone mode uses.
        /// </summary>
        private BitmapImage useTelecommuterImage;
        private BitmapImage useTelecommuterImageMouseOver;
        private BitmapImage useTelecommuterImageMouseDown;

        /// <summary>
        /// Conference image for contact cards, loaded from conf.png.
        /// </summary>
        private BitmapImage contactCardConfImage;
        /// <summary>
        /// Dial-pad toggle button images in four states, loaded from dialpad.png and its MO, MD and
        /// Sel variants.
        /// </summary>
        private BitmapImage dialPadImage;
        private BitmapImage dialPadImageMouseOver;
        private BitmapImage dialPadImageMouseDown;
        private BitmapImage dialPadImageSelected;
        /// <summary>
        /// Hold button images: resting, hover, and the ON image used while a call is held.
        /// </summary>
        private BitmapImage holdCallImage;
        private BitmapImage holdCallImageMouseOver;
        private BitmapImage holdCallImageON;
        /// <summary>
        /// Mute-related images. The unmute set has resting, hover and ON images; the mute set has
        /// only resting and hover.
        /// </summary>
        private BitmapImage unmuteImage;
        private BitmapImage muteImage;
        private BitmapImage unmuteImageMouseOver;
        private BitmapImage muteImageMouseOver;
        private BitmapImage unmuteImageON;
        /// <summary>
        /// Conference button in its resting, hover and pressed states, from conference.png and its
        /// MO and MD variants.
        /// </summary>
        private BitmapImage conferenceImage;
        private BitmapImage conferenceImageMouseOver;
        private BitmapImage conferenceImageMouseDown;
        /// <summary>
        /// Single-state images with no hover or pressed variant: the toast accept picture and the
        /// vertical bar.
        /// </summary>
        private BitmapImage toastAcceptImage;
        private BitmapImage verticalBarImage;
        /// <summary>
        /// Make-call, transfer and extend images. Make-call and transfer each have hover and
        /// pressed variants; extend has only its resting image.
        /// </summary>
        private BitmapImage makeCallImage;
        private BitmapImage makeCallImageMouseOver;
        private BitmapImage makeCallImageMouseDown;
        private BitmapImage transferCallImage;
        private BitmapImage extendCallImage;
        private BitmapImage transferCallImageMouseOver;
        private BitmapImage transferCallImageMouseDown;

        /// <summary>
        /// Speaker images: one disabled image, an on set with three mouse states, and a muted set
        /// with four, the fourth being an ON image.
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
        /// Arrow and disclosure images; disclosure has a separate selected image loaded from
        /// DisclosureSelected.png.
        /// </summary>
        private BitmapImage arrowImage;
        private BitmapImage disclosureImage;
        private BitmapImage disclosureImageSelected;
        /// <summary>
        /// Forwarding images. The underscored fields back the ForwardingImage, ForwardingOffImage
        /// and ForwardingVoiceMailImage properties, so the field and property names don't match
        /// directly.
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
        /// Disclaimer picture and the cancel button's three states, loaded in LoadImages and
        /// LoadCallControlImages.
        /// </summary>
        private BitmapImage disclaimerImage;
        private BitmapImage cancelBImage;
        private BitmapImage cancelBMDImage;
        private BitmapImage cancelBMOImage;

        /// <summary>
        /// Phone buttons outside the call bar: one large image and a small one with a resting and a
        /// hover image.
        /// </summary>
        private BitmapImage bigPhoneButtonImage;
        private BitmapImage smallPhoneButtonImage;
        private BitmapImage smallPhoneButtonMouseoverImage;


        /// <summary>
        /// Video-window images for camera missing, active, pending, pause (with an ON state), close
        /// and paused, all loaded in LoadVideoImages.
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
        /// Chevron images in three colour sets; only the standard and green sets have hover and
        /// pressed variants, while the two alt images are single-state.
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
        /// Video warning and information badges, plus the escalate-to-video and video-maybe
        /// buttons, each button with resting, hover and pressed states.
        /// </summary>
        private BitmapImage videoWarningImage;
        private BitmapImage videoInformationImage;
        private BitmapImage escalateToVideoImage;
        private BitmapImage escalateToVideoImageMouseOver;
        private BitmapImage escalateToVideoImageMouseDown;
        private BitmapImage videoMaybeImage;
        private BitmapImage videoMaybeImageMouseOver;
        private BitmapImage videoMaybeImageMouseDown;

        
        /// <summary>
        /// Theme preview images; the default-theme field loads alttheme.png and the lite-theme
        /// field loads classictheme.png, so the file names read the other way round from the field
        /// names.
        /// </summary>
        private BitmapImage galdeviaDefaultThemeImage;
        private BitmapImage galdeviaLiteThemeImage;


        /// <summary>
        /// Separator image, loaded in LoadGeneralImages from ASeparator.png.
        /// </summary>
        private BitmapImage aSeparator;

        /// <summary>
        /// Phone-number type icons loaded from the 2013-suffixed files; the video field loads
        /// work2013.png, the same file the work icon uses.
        /// </summary>
        private BitmapImage homeImage;
        private BitmapImage workImage;
        private BitmapImage mobileImage;
        private BitmapImage otherImage;
        private BitmapImage videoImage;
        /// <summary>
        /// Contact button in its resting, hover and pressed states, loaded from the CTCiconCirc4
        /// files.
        /// </summary>
        private BitmapImage contactIdleImage;
        private BitmapImage contactMOImage;
        private BitmapImage contactMDImage;
        /// <summary>
        /// Message-waiting indicator images, three states each for the no-message and message
        /// cases. Like the groups after them, these are auto-properties without a named backing
        /// field.
        /// </summary>
        public BitmapImage NoMessageWaitingIdleImage { get; set; }
        public BitmapImage NoMessageWaitingMouseOverImage { get; set; }
        public BitmapImage NoMessageWaitingMouseDownImage { get; set; }
        public BitmapImage MessageWaitingIdleImage { get; set; }
        public BitmapImage MessageWaitingMouseOverImage { get; set; }
        public BitmapImage MessageWaitingMouseDownImage { get; set; }

        /// <summary>
        /// Collaboration button outside the call bar; its pressed state is taken from
        /// Collab-Active.png in the icons folder, not from icons/CCBar.
        /// </summary>
        public BitmapImage CollabIdleImage { get; set; }
        public BitmapImage CollabMOImage { get; set; }
        public BitmapImage CollabMDImage { get; set; }

        /// <summary>
        /// Phone image for toasts, loaded from PhIco-09.png.
        /// </summary>
        public BitmapImage ToastPhoneImage { get; set; }

        /// <summary>
        /// Call-bar phone button images for idle, hover, active, mute, hold, unavailable and
        /// speaker-mute-active states, all loaded from icons/CCBar by LoadCCBPhoneImages.
        /// </summary>
        public BitmapImage CCBPhoneIdleImage { get; set; }
        public BitmapImage CCBPhoneMOImage { get; set; }
        public BitmapImage CCBPhoneActiveImage { get; set; }
        public BitmapImage CCBPhoneActiveMOImage { get; set; }
        public BitmapImage CCBPhoneMuteImage { get; set; }
        public BitmapImage CCBPhoneMuteMOImage { get; set; }
        public BitmapImage CCBPhoneHoldImage { get; set; }
        public BitmapImage CCBPhoneHoldMOImage { get; set; }
        public BitmapImage CCBPhoneUnavailableImage { get; set; }
        public BitmapImage CCBPhoneSpeakerMuteActiveImage { get; set; }
        public BitmapImage CCBPhoneSpeakerMuteActiveMOImage { get; set; }

        /// <summary>
        /// Call-bar bridge button in its resting and hover states, from Bridge-Idle.png and
        /// Bridge-MO.png.
        /// </summary>
        public BitmapImage CCBBridgeIdleImage { get; set; }
        public BitmapImage CCBBridgeMouseOverImage { get; set; }

        

        /// <summary>
        /// Call-bar end-call button. Unlike most call-bar buttons it has a pressed image instead of
        /// an active one, plus an unavailable image.
        /// </summary>
        public BitmapImage CCBEndCallIdleImage { get; set; }
        public BitmapImage CCBEndCallMOImage { get; set; }
        public BitmapImage CCBEndCallMDImage { get; set; }
        public BitmapImage CCBEndCallUnavailableImage { get; set; }


        /// <summary>
        /// Call-bar ellipses button with the four-state set used across the call bar: idle, hover,
        /// active and active-hover.
        /// </summary>
        public BitmapImage CCBEllipsesIdleImage { get; set; }
        public BitmapImage CCBEllipsesMOImage { get; set; }
        public BitmapImage CCBEllipsesActiveImage { get; set; }
        public BitmapImage CCBEllipsesActiveMOImage { get; set; }

        /// <summary>
        /// Call-bar collaboration button with the four-state set plus an unavailable image.
        /// </summary>
        public BitmapImage CCBCollabIdleImage { get; set; }
        public BitmapImage CCBCollabMOImage { get; set; }
        public BitmapImage CCBCollabActiveImage { get; set; }
        public BitmapImage CCBCollabActiveMOImage { get; set; }
        public BitmapImage CCBCollabUnavailableImage { get; set; }

        /// <summary>
        /// Call-bar video button with the four-state set, blocked and blocked-hover images, and an
        /// unavailable image.
        /// </summary>
        public BitmapImage CCBVideoIdleImage { get; set; }
        public BitmapImage CCBVideoMOImage { get; set; }
        public BitmapImage CCBVideoActiveImage { get; set; }
        public BitmapImage CCBVideoActiveMOImage { get; set; }
        public BitmapImage CCBVideoBlockedImage { get; set; }
        public BitmapImage CCBVideoBlockedMOImage { get; set; }
        public BitmapImage CCBVideoUnavailableImage { get; set; }

        /// <summary>
        /// Call-bar audio button with idle, hover and active images.
        /// </summary>
        public BitmapImage CCBAudioIdleImage { get; set; }
        public BitmapImage CCBAudioMOImage { get; set; }
        public BitmapImage CCBAudioActiveImage { get; set; }

        /// <summary>
        /// Call-bar close button with idle, hover and pressed images.
        /// </summary>
        public BitmapImage CCBCloseIdleImage { get; set; }
        public BitmapImage CCBCloseMOImage { get; set; }
        public BitmapImage CCBCloseMDImage { get; set; }

        /// <summary>
        /// Call-bar IM button images; the focus image loads IM.png, and the hover and pressed
        /// images have their own files.
        /// </summary>
        public BitmapImage CCBImFocusImage { get; set; }
        public BitmapImage CCBImMouseOverImage { get; set; }
        public BitmapImage CCBImMouseDownImage { get; set; }

        /// <summary>
        /// Call-bar keypad button images, loaded in LoadCCBDialpadImages and not together with the
        /// keypad key images.
        /// </summary>
        public BitmapImage CCBDialpadIdleImage { get; set; }
        public BitmapImage CCBDialpadMOImage { get; set; }
        public BitmapImage CCBDialpadActiveImage { get; set; }

        /// <summary>
        /// Call-bar hold button with the four-state set.
        /// </summary>
        public BitmapImage CCBHoldIdleImage { get; set; }
        public BitmapImage CCBHoldMOImage { get; set; }
        public BitmapImage CCBHoldActiveImage { get; set; }
        public BitmapImage CCBHoldActiveMOImage { get; set; }

        /// <summary>
        /// Call-bar mute button with the four-state set.
        /// </summary>
        public BitmapImage CCBMuteIdleImage { get; set; }
        public BitmapImage CCBMuteMOImage { get; set; }
        public BitmapImage CCBMuteActiveImage { get; set; }
        public BitmapImage CCBMuteActiveMOImage { get; set; }

        /// <summary>
        /// Image for the selected video tab, loaded from VideoTabSelected.png.
        /// </summary>
        public BitmapImage CCBVideoPopActiveImage { get; set; }

        /// <summary>
        /// Video-pop pause button in four states, loaded from the VidMute files.
        /// </summary>
        public BitmapImage CCBVideoPopPauseIdleImage { get; set; }
        public BitmapImage CCBVideoPopPauseMOImage { get; set; }
        public BitmapImage CCBVideoPopPauseActiveImage { get; set; }
        public BitmapImage CCBVideoPopPauseActiveMOImage { get; set; }

        /// <summary>
        /// Video-pop end button, loaded from the VideoStop files; the active image is the MD file.
        /// </summary>
        public BitmapImage CCBVideoPopEndIdleImage { get; set; }
        public BitmapImage CCBVideoPopEndMOImage { get; set; }
        public BitmapImage CCBVideoPopEndActiveImage { get; set; }

        /// <summary>
        /// Video direction and progress images: receive-only, send-and-receive, and the spinner.
        /// </summary>
        public BitmapImage CCBVideoReceiveOnlyImage { get; set; }
        public BitmapImage CCBVideoSendReceiveImage { get; set; }
        public BitmapImage CCBVideoSpinnerImage { get; set; }

        /// <summary>
        /// Collaboration glow image and the dial-launch button in three states.
        /// </summary>
        public BitmapImage CCBCollabGlow { get; set; }
        public BitmapImage CCBCollabDialLaunchIdleImage { get; set; }
        public BitmapImage CCBCollabDialLaunchMOImage { get; set; }
        public BitmapImage CCBCollabDialLaunchMDImage { get; set; }

        /// <summary>
        /// Menu images for the collaboration menus, each a single image with no mouse states.
        /// </summary>
        public BitmapImage CCBCollabMenu { get; set; }
        public BitmapImage CCBCollabPhoneMenu { get; set; }
        public BitmapImage CCBCollabAirplaneMenu { get; set; }

        /// <summary>
        /// Send-details button in its resting, hover and pressed states.
        /// </summary>
        public BitmapImage CCBSendDetailsMOImage { get; set; }
        public BitmapImage CCBSendDetailsMDImage { get; set; }
        public BitmapImage CCBSendDetailsIdleImage { get; set; }

        /// <summary>
        /// Clipboard image and two further collaboration menu images.
        /// </summary>
        public BitmapImage CCBClipboardImage { get; set; }
        public BitmapImage CCBCollabDialInMenu { get; set; }
        public BitmapImage CCBCollab3HeadedMenu { get; set; }

        /// <summary>
        /// Call-bar speaker-mute button with the four-state set, loaded from the SPMute files.
        /// </summary>
        public BitmapImage CCBSpeakerMuteIdleImage { get; set; }
        public BitmapImage CCBSpeakerMuteMOImage { get; set; }
        public BitmapImage CCBSpeakerMuteActiveImage { get; set; }
        public BitmapImage CCBSpeakerMuteActiveMOImage { get; set; }

        /// <summary>
        /// Desk-phone entry in the mode popup, in its normal and selected forms.
        /// </summary>
        public BitmapImage DeskPhoneImagePopupImage { get; set; }
        public BitmapImage DeskPhoneImagePopupImageSel { get; set; }

        /// <summary>
        /// Computer entry in the mode popup, in its normal and selected forms.
        /// </summary>
        public BitmapImage ComputerImagePopupImage { get; set; }
        public BitmapImage ComputerImagePopupImageSel { get; set; }

        /// <summary>
        /// Telecommuter entry in the mode popup, in its normal and selected forms.
        /// </summary>
        public BitmapImage TeleCommuterPopupImage { get; set; }
        public BitmapImage TeleCommuterPopupImageSel { get; set; }

        /// <summary>
        /// Keypad-window close button, loaded from the icons/Dialpad folder; this set is separate
        /// from the keypad key close image.
        /// </summary>
        public BitmapImage DpCloseIdleImage { get; set; }
        public BitmapImage DpCloseMOImage { get; set; }
        public BitmapImage DpCloseMDImage { get; set; }

        /// <summary>
        /// Keypad-window voice button in three mouse states.
        /// </summary>
        public BitmapImage DpVoiceIdleImage { get; set; }
        public BitmapImage DpVoiceMOImage { get; set; }
        public BitmapImage DpVoiceMDImage { get; set; }

        /// <summary>
        /// Keypad-window video button; besides the three mouse states it has an unavailable image.
        /// </summary>
        public BitmapImage DpVideoIdleImage { get; set; }
        public BitmapImage DpVideoMOImage { get; set; }
        public BitmapImage DpVideoMDImage { get; set; }
        public BitmapImage DpVideoUnavailImage { get; set; }

        /// <summary>
        /// Keypad-window redial button in three mouse states.
        /// </summary>
        public BitmapImage DpRedialIdleImage { get; set; }
        public BitmapImage DpRedialMOImage { get; set; }
        public BitmapImage DpRedialMDImage { get; set; }

        /// <summary>
        /// Keypad-window clear button in three mouse states.
        /// </summary>
        public BitmapImage DpClearIdleImage { get; set; }
        public BitmapImage DpClearMOImage { get; set; }
        public BitmapImage DpClearMDImage { get; set; }

        /// <summary>
        /// Keeps the bootstrapper and copies its configuration manager. No images are loaded here,
        /// so a new store returns null from every image property until Initialize runs. A null
        /// bootstrapper throws a NullReferenceException on the second line.
        /// </summary>
        public LyncImageStore(LyncBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
            // Read once: if the bootstrapper later exposes a different manager, this store keeps
            // using the one it had at construction.
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
        }

        /// <summary>
        /// Loads every image in one pass; nothing is loaded lazily, so callers must run this before
        /// reading any image. The bitmaps are not frozen, so WPF ties each one to the thread that
        /// created it, and this should run on the thread that will draw them.
        /// </summary>
        public void Initialize()
        {
            // Logging comes first. If the service locator can't supply an ILogger, this call
            // throws and LoadImages never runs.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Load all images files.");
            // Nothing here or below catches exceptions, so a failure while building any bitmap
            // propagates out of Initialize and leaves every image after it unassigned.
            LoadImages();
        }

        public BitmapImage ContactIdleImage
        {
            get 
            { 
                return contactIdleImage; 
            }
            set 
            { 
                contactIdleImage = value; 
            }
        }

        public BitmapImage ContactMOImage
        {
            get
            {
                return contactMOImage;
            }
            set
            {
                contactMOImage = value;
            }
        }

        public BitmapImage ContactMDImage
        {
            get
            {
                return contactMDImage;
            }
            set
            {
                contactMDImage = value;
            }
        }

        public BitmapImage GaldeviaDefaultThemeImage
        {
            get
            {
                return galdeviaDefaultThemeImage;
            }

            set
            {
                galdeviaDefaultThemeImage = value;
            }
        }

        public BitmapImage GaldeviaLiteThemeImage
        {
            get
            {
                return galdeviaLiteThemeImage;
            }

            set
            {
                galdeviaLiteThemeImage = value;
            }
        }

        public BitmapImage EndCallImage
        {
            get
            {
                return endCallImage;
            }
            set
            {
                endCallImage = value;
            }

        }

        public BitmapImage EndCallImageMouseOver
        {
            get
            {
                return endCallImageMouseOver;
            }
            set
            {
                endCallImageMouseOver = value;
            }
        }

        public BitmapImage EndCallImageMouseDown
        {
            get
            {
                return endCallImageMouseDown;
            }
            set
            {
                endCallImageMouseDown = value;
            }
        }

        public BitmapImage DialPadKeyCloseImage
        {
            get
            {
                return dialPadKeyCloseImage;
            }
            set
            {
                dialPadKeyCloseImage = value;
            }
        }

        /// <summary>
        /// Keys have one property per digit and state rather than an indexed lookup, so code that
        /// picks an image for a key must map the key to the matching property itself.
        /// </summary>
        public BitmapImage DialPadKey0Image
        {
            get
            {
                return dialPadKey0Image;
            }
            set
            {
                dialPadKey0Image = value;
            }
        }

        public BitmapImage DialPadKey1Image
        {
            get
            {
                return dialPadKey1Image;
            }
            set
            {
                dialPadKey1Image = value;
            }
        }

        public BitmapImage DialPadKey2Image
        {
            get
            {
                return dialPadKey2Image;
            }
            set
            {
                dialPadKey2Image = value;
            }
        }

        public BitmapImage DialPadKey3Image
        {
            get
            {
                return dialPadKey3Image;
            }
            set
            {
                dialPadKey3Image = value;
            }
        }

        public BitmapImage DialPadKey4Image
        {
            get
            {
                return dialPadKey4Image;
            }
            set
            {
                dialPadKey4Image = value;
            }
        }

        public BitmapImage DialPadKey5Image
        {
            get
            {
                return dialPadKey5Image;
            }
            set
            {
                dialPadKey5Image = value;
            }
        }

        public BitmapImage DialPadKey6Image
        {
            get
            {
                return dialPadKey6Image;
            }
            set
            {
                dialPadKey6Image = value;
            }
        }

        public BitmapImage DialPadKey7Image
        {
            get
            {
                return dialPadKey7Image;
            }
            set
            {
                dialPadKey7Image = value;
            }
        }

        public BitmapImage DialPadKey8Image
        {
            get
            {
                return dialPadKey8Image;
            }
            set
            {
                dialPadKey8Image = value;
            }
        }

        public BitmapImage DialPadKey9Image
        {
            get
            {
                return dialPadKey9Image;
            }
            set
            {
                dialPadKey9Image = value;
            }
        }

        public BitmapImage DialPadKeyStarImage
        {
            get
            {
                return dialPadKeyStarImage;
            }
            set
            {
                dialPadKeyStarImage = value;
            }
        }
    
        public BitmapImage DialPadKeySharpImage
        {
            get
            {
                return dialPadKeySharpImage;
            }
            set
            {
                dialPadKeySharpImage = value;
            }
        }

        public BitmapImage DialPadKey0PressImage
        {
            get
            {
                return dialPadKey0PressImage;
            }
            set
            {
                dialPadKey0PressImage = value;
            }
        }

        public BitmapImage DialPadKey1PressImage
        {
            get
            {
                return dialPadKey1PressImage;
            }
            set
            {
                dialPadKey1PressImage = value;
            }
        }

        public BitmapImage DialPadKey2PressImage
        {
            get
            {
                return dialPadKey2PressImage;
            }
            set
            {
                dialPadKey2PressImage = value;
            }
        }

        public BitmapImage DialPadKey3PressImage
        {
            get
            {
                return dialPadKey3PressImage;
            }
            set
            {
                dialPadKey3PressImage = value;
            }
        }

        public BitmapImage DialPadKey4PressImage
        {
            get
            {
                return dialPadKey4PressImage;
            }
            set
            {
                dialPadKey4PressImage = value;
            }
        }

        public BitmapImage DialPadKey5PressImage
        {
            get
            {
                return dialPadKey5PressImage;
            }
            set
            {
                dialPadKey5PressImage = value;
            }
        }

        public BitmapImage DialPadKey6PressImage
        {
            get
            {
                return dialPadKey6PressImage;
            }
            set
            {
                dialPadKey6PressImage = value;
            }
        }

        public BitmapImage DialPadKey7PressImage
        {
            get
            {
                return dialPadKey7PressImage;
            }
            set
            {
                dialPadKey7PressImage = value;
            }
        }

        public BitmapImage DialPadKey8PressImage
        {
            get
            {
                return dialPadKey8PressImage;
            }
            set
            {
                dialPadKey8PressImage = value;
            }
        }

        public BitmapImage DialPadKey9PressImage
        {
            get
            {
                return dialPadKey9PressImage;
            }
            set
            {
                dialPadKey9PressImage = value;
            }
        }

        public BitmapImage DialPadKeyStarPressImage
        {
            get
            {
                return dialPadKeyStarPressImage;
            }
            set
            {
                dialPadKeyStarPressImage = value;
            }
        }

        public BitmapImage DialPadKeySharpPressImage
        {
            get
            {
                return dialPadKeySharpPressImage;
            }
            set
            {
                dialPadKeySharpPressImage = value;
            }
        }

        /// <summary>
        /// The rollover images are loaded with key 0 last, after keys 1 through 9. The order has no
        /// effect, because each assignment stands alone.
        /// </summary>
        public BitmapImage DialPadKey0RolloverImage
        {
            get 
            {
                return dialPadKey0RolloverImage;
            }
            set 
            {
                dialPadKey0RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey1RolloverImage
        {
            get
            {
                return dialPadKey1RolloverImage;
            }
            set
            {
                dialPadKey1RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey2RolloverImage
        {
            get
            {
                return dialPadKey2RolloverImage;
            }
            set
            {
                dialPadKey2RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey3RolloverImage
        {
            get
            {
                return dialPadKey3RolloverImage;
            }
            set
            {
                dialPadKey3RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey4RolloverImage
        {
            get
            {
                return dialPadKey4RolloverImage;
            }
            set
            {
                dialPadKey4RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey5RolloverImage
        {
            get
            {
                return dialPadKey5RolloverImage;
            }
            set
            {
                dialPadKey5RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey6RolloverImage
        {
            get
            {
                return dialPadKey6RolloverImage;
            }
            set
            {
                dialPadKey6RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey7RolloverImage
        {
            get
            {
                return dialPadKey7RolloverImage;
            }
            set
            {
                dialPadKey7RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey8RolloverImage
        {
            get
            {
                return dialPadKey8RolloverImage;
            }
            set
            {
                dialPadKey8RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey9RolloverImage
        {
            get
            {
                return dialPadKey9RolloverImage;
            }
            set
            {
                dialPadKey9RolloverImage = value;
            }

        }

        public BitmapImage DialPadKeyStarRolloverImage
        {
            get
            {
                return dialPadKeyStarRolloverImage;
            }
            set
            {
                dialPadKeyStarRolloverImage = value;
            }
        }

        public BitmapImage DialPadKeySharpRolloverImage
        {
            get
            {
                return dialPadKeySharpRolloverImage;
            }
            set
            {
                dialPadKeySharpRolloverImage = value;
            }

        }

        
        /// <summary>
        /// The property name and the backing field name differ, but both refer to the single logo
        /// bitmap assigned first in LoadImages' direct section.
        /// </summary>
        public BitmapImage GaldeviaLogImage
        {
            get
            {
                return galdeviaLogoImage;
            }
            set
            {
                galdeviaLogoImage = value;
            }
        }

        /// <summary>
        /// Loads toastAccept.PNG, while ToastAcceptImage loads toastAccept.png. Each property holds
        /// its own BitmapImage instance, so the two never share an object.
        /// </summary>
        public BitmapImage BigPhoneButtonImage
        {
            get
            {
                return bigPhoneButtonImage;
            }
            set
            {
                bigPhoneButtonImage = value;
            }

        }
        public BitmapImage SmallPhoneButtonImage
        {
            get
            {
                return smallPhoneButtonImage;
            }
            set
            {
                smallPhoneButtonImage = value;
            }

        }
        public BitmapImage SmallPhoneButtonMouseoverImage
        {
            get
            {
                return smallPhoneButtonMouseoverImage;
            }
            set
            {
                smallPhoneButtonMouseoverImage = value;
            }

        }


        public BitmapImage SettingsImage
        {
            get
            {
                return settingsImage;
            }
            set
            {
                settingsImage = value;
            }
        }

        public BitmapImage SettingsImageMouseOver
        {
            get
            {
                return settingsImageMouseOver;
            }
            set
            {
                settingsImageMouseOver = value;
            }
        }

        public BitmapImage SettingsImageMouseDown
        {
            get
            {
                return settingsImageMouseDown;
            }
            set
            {
                settingsImageMouseDown = value;
            }
        }

        public BitmapImage SettingsImageSelected
        {
            get
            {
                return settingsImageSEL;
            }
            set
            {
                settingsImageSEL = value;
            }
        }

        public BitmapImage SettingsImageSelectedMouseOver
        {
            get
            {
                return settingsImageSELMO;
            }
            set
            {
                settingsImageSELMO = value;
            }
        }

        /// <summary>
        /// The resting desk-phone image is read from deskphoneSEL.png, while the selected image is
        /// read from PhoneMode-Active.png; the file names and property names don't line up one to
        /// one.
        /// </summary>
        public BitmapImage DeskPhoneImage
        {
            get
            {
                return deskPhoneImage;
            }
            set
            {
                deskPhoneImage = value;
            }
        }

        public BitmapImage DeskPhoneImageMouseOver
        {
            get
            {
                return deskPhoneImageMouseOver;
            }
            set
            {
                deskPhoneImageMouseOver = value;
            }
        }

        public BitmapImage DeskPhoneImageMouseDown
        {
            get
            {
                return deskPhoneImageMouseDown;
            }
            set
            {
                deskPhoneImageMouseDown = value;
            }
        }

        public BitmapImage DeskPhoneImageSelected
        {
            get
            {
                return deskPhoneImageSEL;
            }
            set
            {
                deskPhoneImageSEL = value;
            }
        }

        public BitmapImage DeskPhoneImageSelectedMouseOver
        {
            get
            {
                return deskPhoneImageSELMO;
            }
            set
            {
                deskPhoneImageSELMO = value;
            }
        }

        public BitmapImage UseComputerImage
        {
            get
            {
                return useComputerImage;
            }
            set
            {
                useComputerImage = value;
            }
        }

        public BitmapImage UseComputerImageMouseOver
        {
            get
            {
                return useComputerImageMouseOver;
            }
            set
            {
                useComputerImageMouseOver = value;
            }
        }

        public BitmapImage UseComputerImageMouseDown
        {
            get
            {
                return useComputerImageMouseDown;
            }
            set
            {
                useComputerImageMouseDown = value;
            }
        }

        public BitmapImage UseTelecommuterImage
        {
            get
            {
                return useTelecommuterImage;
            }
            set
            {
                useTelecommuterImage = value;
            }
        }

        public BitmapImage UseTelecommuterImageMouseDown
        {
            get
            {
                return useTelecommuterImageMouseDown;
            }
            set
            {
                useTelecommuterImageMouseDown = value;
            }
        }

        public BitmapImage UseTelecommuterImageMouseOver
        {
            get
            {
                return useTelecommuterImageMouseOver;
            }
            set
            {
                useTelecommuterImageMouseOver = value;
            }
        }

        public BitmapImage UseComputerImageSelected
        {
            get
            {
                return useComputerImageSelected;
            }
            set
            {
                useComputerImageSelected = value;
            }
        }
        public BitmapImage UseDisconnectedImageSelected
        {
            get
            {
                return useDisconnectedImageSelected;
            }
            set
            {
                useDisconnectedImageSelected = value;
            }
        }

        public BitmapImage UseConnectingImage
        {
            get
            {
                return useConnectingImage;
            }
            set
            {
                useConnectingImage = value;
            }
        }
        public BitmapImage UseDisconnectedImageMouseOver
        {
            get
            {
                return useDisconnectedImageMouseOver;
            }
            set
            {
                useDisconnectedImageMouseOver = value;
            }
        }

        public BitmapImage UseComputerImageSelectedMouseOver
        {
            get
            {
                return useComputerImageSelectedMouseOver;
            }
            set
            {
                useComputerImageSelectedMouseOver = value;
            }
        }

        public BitmapImage ContactCardConfImage
        {
            get
            {
                return contactCardConfImage;
            }
            set
            {
                contactCardConfImage = value;
            }
        }

        public BitmapImage DialPadImage
        {
            get
            {
                return dialPadImage;
            }
            set
            {
                dialPadImage = value;
            }
        }
        public BitmapImage DialPadImageMouseOver
        {
            get
            {
                return dialPadImageMouseOver;
            }
            set
            {
                dialPadImageMouseOver = value;
            }
        }

        public BitmapImage DialPadImageMouseDown
        {
            get
            {
                return dialPadImageMouseDown;
            }
            set
            {
                dialPadImageMouseDown = value;
            }
        }

        public BitmapImage DialPadImageSelected
        {
            get
            {
                return dialPadImageSelected;
            }
            set
            {
                dialPadImageSelected = value;
            }
        }

        /// <summary>
        /// Resting hold image from holdcall1.png; the hover and ON images come from holdcallMO.png
        /// and holdcallON.png.
        /// </summary>
        public BitmapImage HoldCallImage
        {
            get
            {
                return holdCallImage;
            }
            set
            {
                holdCallImage = value;
            }
        }

        public BitmapImage HoldCallImageMouseOver
        {
            get
            {
                return holdCallImageMouseOver;
            }
            set
            {
                holdCallImageMouseOver = value;
            }
        }

        public BitmapImage HoldCallImageON
        {
            get
            {
                return holdCallImageON;
            }
            set
            {
                holdCallImageON = value;
            }
        }

        public BitmapImage UnmuteImage
        {
            get
            {
                return unmuteImage;
            }
            set
            {
                unmuteImage = value;
            }
        }

        public BitmapImage MuteImage
        {
            get
            {
                return muteImage;
            }
            set
            {
                muteImage = value;
            }
        }

        public BitmapImage UnmuteImageMouseOver
        {
            get
            {
                return unmuteImageMouseOver;
            }
            set
            {
                unmuteImageMouseOver = value;
            }
        }

        public BitmapImage UnmuteImageON
        {
            get
            {
                return unmuteImageON;
            }
            set
            {
                unmuteImageON = value;
            }
        }

        public BitmapImage MuteImageMouseOver
        {
            get
            {
                return muteImageMouseOver;
            }
            set
            {
                muteImageMouseOver = value;
            }
        }

        public BitmapImage ConferenceImage
        {
            get
            {
                return conferenceImage;
            }
            set
            {
                conferenceImage = value;
            }
        }

        public BitmapImage ConferenceImageMouseOver
        {
            get
            {
                return conferenceImageMouseOver;
            }
            set
            {
                conferenceImageMouseOver = value;
            }
        }

        public BitmapImage ConferenceImageMouseDown
        {
            get
            {
                return conferenceImageMouseDown;
            }
            set
            {
                conferenceImageMouseDown = value;
            }
        }

        public BitmapImage ToastAcceptImage
        {
            get
            {
                return toastAcceptImage;
            }
            set
            {
                toastAcceptImage = value;
            }
        }

        public BitmapImage VerticalBarImage
        {
            get
            {
                return verticalBarImage;
            }
            set
            {
                verticalBarImage = value;
            }
        }

        public BitmapImage MakeCallImage
        {
            get
            {
                return makeCallImage;
            }
            set
            {
                makeCallImage = value;
            }
        }

        public BitmapImage MakeCallImageMouseOver
        {
            get
            {
                return makeCallImageMouseOver;
            }
            set
            {
                makeCallImageMouseOver = value;
            }
        }

        public BitmapImage MakeCallImageMouseDown
        {
            get
            {
                return makeCallImageMouseDown;
            }
            set
            {
                makeCallImageMouseDown = value;
            }
        }

        public BitmapImage TransferCallImage
        {
            get
            {
                return transferCallImage;
            }
            set
            {
                transferCallImage = value;
            }
        }

        /// <summary>
        /// Extend has only this resting image; no hover or pressed variant is loaded for it.
        /// </summary>
        public BitmapImage ExtendCallImage
        {
            get 
            {
                return extendCallImage;
            }
            set
            {
                extendCallImage = value;
            }
        }

        public BitmapImage TransferCallImageMouseOver
        {
            get
            {
                return transferCallImageMouseOver;
            }
            set
            {
                transferCallImageMouseOver = value;
            }
        }

        public BitmapImage TransferCallImageMouseDown
        {
            get
            {
                return transferCallImageMouseDown;
            }
            set
            {
                transferCallImageMouseDown = value;
            }
        }

        /// <summary>
        /// Disabled speaker image, loaded from speaker_disabled.png; it has no mouse-state
        /// variants.
        /// </summary>
        public BitmapImage SpeakDisabledImage
        {
            get
            {
                return speakDisabledImage;
            }
            set
            {
                speakDisabledImage = value;
            }
        }

        public BitmapImage SpeakOnImage
        {
            get
            {
                return speakOnImage;
            }
            set
            {
                speakOnImage = value;
            }
        }

        public BitmapImage SpeakOnImageMouseOver
        {
            get
            {
                return speakOnImageMouseOver;
            }
            set
            {
                speakOnImageMouseOver = value;
            }
        }

        public BitmapImage SpeakOnImageMouseDown
        {
            get
            {
                return speakOnImageMouseDown;
            }
            set
            {
                speakOnImageMouseDown = value;
            }
        }


        /// <summary>
        /// The muted speaker set carries an ON image that the speaker-on set does not have.
        /// </summary>
        public BitmapImage SpeakMutedImage
        {
            get
            {
                return speakMutedImage;
            }
            set
            {
                speakMutedImage = value;
            }
        }

        public BitmapImage SpeakMutedImageMouseOver
        {
            get
            {
                return speakMutedImageMouseOver;
            }
            set
            {
                speakMutedImageMouseOver = value;
            }
        }

        public BitmapImage SpeakMutedImageMouseDown
        {
            get
            {
                return speakMutedImageMouseDown;
            }
            set
            {
                speakMutedImageMouseDown = value;
            }
        }

        public BitmapImage SpeakMutedImageON
        {
            get
            {
                return speakMutedImageON;
            }
            set
            {
                speakMutedImageON = value;
            }
        }

        public BitmapImage ArrowImage
        {
            get
            {
                return arrowImage;
            }
            set
            {
                arrowImage = value;
            }
        }
        public BitmapImage DisclosureImage
        {
            get
            {
                return disclosureImage;
            }
            set
            {
                disclosureImage = value;
            }
        }

        public BitmapImage DisclosureImageSelected
        {
            get
            {
                return disclosureImageSelected;
            }
            set
            {
                disclosureImageSelected = value;
            }
        }

        /// <summary>
        /// Resting forwarding image; ForwardingOffImage loads the same Forward-Idle.png, so the off
        /// look and the resting look are the same picture in two separate bitmaps.
        /// </summary>
        public BitmapImage ForwardingImage
        {
            get
            {
                return forwarding;
            }
            set
            {
                forwarding = value;
            }

        }

        public BitmapImage ForwardingOffImage
        {
            get
            {
                return forwarding_off;
            }
            set
            {
                forwarding_off = value;
            }
        }

        public BitmapImage ForwardingImageMouseOver
        {
            get
            {
                return forwardingImageMouseOver;
            }
            set
            {
                forwardingImageMouseOver = value;
            }
        }

        public BitmapImage ForwardingImageMouseDown
        {
            get
            {
                return forwardingImageMouseDown;
            }
            set
            {
                forwardingImageMouseDown = value;
            }
        }

        public BitmapImage ForwardingImageSelected
        {
            get
            {
                return forwardingImageSelected;
            }
            set
            {
                forwardingImageSelected = value;
            }
        }

        public BitmapImage ForwardingImageSelectedMouseOver
        {
            get
            {
                return forwardingImageSelectedMouseOver;
            }
            set
            {
                forwardingImageSelectedMouseOver = value;
            }
        }
        /// <summary>
        /// Voicemail forwarding images; the selected image reuses the MD file and the
        /// selected-hover image reuses the MO file.
        /// </summary>
        public BitmapImage ForwardingVoiceMailImage
        {
            get
            {
                return forwarding_voicemail;
            }
            set
            {
                forwarding_voicemail = value;
            }
        }

        public BitmapImage ForwardingVoiceMailImageMouseDown
        {
            get
            {
                return forwardingVoiceMailImageMouseDown;
            }
            set
            {
                forwardingVoiceMailImageMouseDown = value;
            }
        }

        public BitmapImage ForwardingVoiceMailImageMouseOver
        {
            get
            {
                return forwardingVoiceMailImageMouseOver;
            }
            set
            {
                forwardingVoiceMailImageMouseOver = value;
            }
        }

        public BitmapImage ForwardingVoiceMailImageSelected
        {
            get
            {
                return forwardingVoiceMailImageSelected;
            }
            set
            {
                forwardingVoiceMailImageSelected = value;
            }
        }

        public BitmapImage ForwardingVoiceMailImageSelectedMouseOver
        {
            get
            {
                return forwardingVoiceMailImageSelectedMouseOver;
            }
            set
            {
                forwardingVoiceMailImageSelectedMouseOver = value;
            }
        }

        /// <summary>
        /// The disclaimer is filled in LoadCallControlImages from VideoWarning.png, while
        /// VideoWarningImage is filled in LoadVideoImages from VideoWarning.PNG; these are two
        /// separate bitmap objects.
        /// </summary>
        public BitmapImage DisclaimerImage
        {
            get
            {
                return disclaimerImage;
            }
            set
            {
                disclaimerImage = value;
            }
        }
        public BitmapImage CancelBImage
        {
            get
            {
                return cancelBImage;
            }
            set
            {
                cancelBImage = value;
            }
        }
        public BitmapImage CancelBMOImage
        {
            get
            {
                return cancelBMOImage;
            }
            set
            {
                cancelBMOImage = value;
            }
        }

        public BitmapImage CancelBMDImage
        {
            get
            {
                return cancelBMDImage;
            }
            set
            {
                cancelBMDImage = value;
            }
        }

        /// <summary>
        /// Camera-missing image, loaded from videoNoCamera.PNG.
        /// </summary>
        public BitmapImage NoCameraImage
        {
            get
            {
                return noCameraImage;
            }

            set
            {
                noCameraImage = value;
            }

        }

        public BitmapImage VideoActiveImage
        {
            get
            {
                return videoActiveImage;
            }

            set
            {
                videoActiveImage = value;
            }

        }

        public BitmapImage VideoActiveImageMouseOver
        {
            get
            {
                return videoActiveImageMouseOver;
            }

            set
            {
                videoActiveImageMouseOver = value;
            }

        }


        public BitmapImage VideoActiveImageMouseDown
        {
            get
            {
                return videoActiveImageMouseDown;
            }

            set
            {
                videoActiveImageMouseDown = value;
            }

        }


        /// <summary>
        /// The inactive video image is loaded from videoPending.PNG, so the inactive state shows
        /// the pending picture.
        /// </summary>
        public BitmapImage VideoInactiveImage
        {
            get
            {
                return videoInactiveImage;
            }

            set
            {
                videoInactiveImage = value;
            }

        }


        /// <summary>
        /// Video mute images load the videoPause files: resting, MO, MD and ON.
        /// </summary>
        public BitmapImage VideoMuteImage
        {
            get
            {
                return videoMuteImage;
            }

            set
            {
                videoMuteImage = value;
            }

        }


        public BitmapImage VideoMuteImageMouseOver
        {
            get
            {
                return videoMuteImageMouseOver;
            }

            set
            {
                videoMuteImageMouseOver = value;
            }

        }

        public BitmapImage VideoMuteImageMouseDown
        {
            get
            {
                return videoMuteImageMouseDown;
            }

            set
            {
                videoMuteImageMouseDown = value;
            }

        }

        public BitmapImage VideoMuteImageON
        {
            get
            {
                return videoMuteImageON;
            }

            set
            {
                videoMuteImageON = value;
            }

        }

        public BitmapImage VideoCloseImage
        {
            get
            {
                return videoCloseImage;
            }

            set
            {
                videoCloseImage = value;
            }

        }

        public BitmapImage VideoCloseImageMouseOver
        {
            get
            {
                return videoCloseImageMouseOver;
            }

            set
            {
                videoCloseImageMouseOver = value;
            }

        }

        public BitmapImage VideoCloseImageMouseDown
        {
            get
            {
                return videoCloseImageMouseDown;
            }

            set
            {
                videoCloseImageMouseDown = value;
            }

        }


        /// <summary>
        /// Paused-video picture from videoPaused.png, separate from the pause button images above.
        /// </summary>
        public BitmapImage VideoPausedImage
        {
            get
            {
                return videoPausedImage;
            }

            set
            {
                videoPausedImage = value;
            }

        }

        public BitmapImage ChevronImage
        {
            get
            {
                return chevronImage;
            }
            set
            {
                chevronImage = value;
            }
        }


        public BitmapImage ChevronAltImage
        {
            get
            {
                return chevronAltImage;
            }
            set
            {
                chevronAltImage = value;
            }
        }

        public BitmapImage ChevronAltBlackImage
        {
            get
            {
                return chevronAltBlackImage;
            }
            set
            {
                chevronAltBlackImage = value;
            }
        }

        public BitmapImage ChevronImageMouseOver
        {
            get
            {
                return chevronImageMouseOver;
            }
            set
            {
                chevronImageMouseOver = value;
            }
        }

        public BitmapImage ChevronImageMouseDown
        {
            get
            {
                return chevronImageMouseDown;
            }
            set
            {
                chevronImageMouseDown = value;
            }
        }

        public BitmapImage ChevronGreenImage
        {
            get
            {
                return chevronGreenImage;
            }
            set
            {
                chevronGreenImage = value;
            }
        }

        public BitmapImage ChevronGreenImageMouseOver
        {
            get
            {
                return chevronGreenImageMouseOver;

            }

            set
            {
                chevronGreenImageMouseOver = value;
            }
        }

        public BitmapImage ChevronGreenImageMouseDown
        {
            get
            {
                return chevronGreenImageMouseDown;
            }
            set
            {
                chevronGreenImageMouseDown = value;
            }
        }

        public BitmapImage VideoWarningImage
        {
            get
            {
                return videoWarningImage;
            }
            set
            {
                videoWarningImage = value;
            }
        }

        public BitmapImage VideoInformationImage
        {
            get
            {
                return videoInformationImage;
            }
            set
            {
                videoInformationImage = value;
            }
        }

        /// <summary>
        /// Escalate-to-video images are loaded from the MakeVideoCall files in three mouse states.
        /// </summary>
        public BitmapImage EscalateToVideoImage
        {
            get
            {
                return escalateToVideoImage;
            }
            set
            {
                escalateToVideoImage = value;
            }
        }

        public BitmapImage EscalateToVideoImageMouseOver
        {
            get
            {
                return escalateToVideoImageMouseOver;
            }
            set
            {
                escalateToVideoImageMouseOver = value;
            }
        }

        public BitmapImage EscalateToVideoImageMouseDown
        {
            get
            {
                return escalateToVideoImageMouseDown;
            }
            set
            {
                escalateToVideoImageMouseDown = value;
            }
        }

        public BitmapImage VideoMaybeImage
        {
            get
            {
                return videoMaybeImage;
            }
            set
            {
                videoMaybeImage = value;
            }
        }

        public BitmapImage VideoMaybeImageMouseOver
        {
            get
            {
                return videoMaybeImageMouseOver;
            }
            set
            {
                videoMaybeImageMouseOver = value;
            }
        }

        public BitmapImage VideoMaybeImageMouseDown
        {
            get
            {
                return videoMaybeImageMouseDown;
            }
            set
            {
                videoMaybeImageMouseDown = value;
            }
        }

        public BitmapImage ASeparator
        {
            get
            {
                return aSeparator;
            }
            set
            {
                aSeparator = value;
            }
        }

        public BitmapImage HomeImage
        {
            get
            {
                return homeImage;
            }
            set
            {
                homeImage = value;
            }
        }

        public BitmapImage WorkImage
        {
            get
            {
                return workImage;
            }
            set
            {
                workImage = value;
            }
        }

        public BitmapImage MobileImage
        {
            get
            {
                return mobileImage;
            }
            set
            {
                mobileImage = value;
            }
        }

        public BitmapImage OtherImage
        {
            get
            {
                return otherImage;
            }
            set
            {
                otherImage = value;
            }
        }

        /// <summary>
        /// The video phone-type image loads work2013.png, the same file as WorkImage, into its own
        /// bitmap.
        /// </summary>
        public BitmapImage VideoImage
        {
            get
            {
                return videoImage;
            }
            set
            {
                videoImage = value;
            }
        }

        public BitmapImage RetrieveCallImage
        {
            get
            {
                return null;
            }

            set
            {
            }
        }
	
        /// <summary>
        /// Returns true every time and changes no state; the images stay loaded whichever of Enable
        /// or Disable is called.
        /// </summary>
        public bool Enable() 
        {
            return true;
        }

        /// <summary>
        /// Returns true without side effects; nothing is released here, so the bitmaps live as long
        /// as the store does.
        /// </summary>
        public bool Disable()
        {
            return true;
        }

        /// <summary>
        /// Runs the grouped loaders, then assigns the remaining images directly. Each assignment
        /// builds a fresh bitmap, so running it again through a second Initialize replaces every
        /// image object, and views that already hold the old ones keep showing them.
        /// </summary>
        private void LoadImages() 
        {
            // Keypad key images load first. The order of the groups matters only where two steps
            // set the same property, and then the later step wins.
            LoadDialPadKeyImages();
            // Call-control group, which itself runs the four call-bar loaders before the older
            // call buttons.
            LoadCallControlImages();
            LoadVideoImages();
            LoadForwardingImages();
            LoadGeneralImages();
            LoadPhoneTypeImages();
            LoadMessageWaitingIndicatorImages();
            // Keypad-window button images from icons/Dialpad; unrelated to the keypad key images
            // loaded first.
            LoadDialpadImages(); 
            // Mode images. The desk-phone, computer and telecommuter properties set here are set
            // again by the direct lines just below, so this call's bitmaps are replaced at once by
            // new ones built from the same file names.
            LoadModeImages(); 

            // The logo is loaded here, after all grouped loaders, as the first of the directly
            // assigned images.
            GaldeviaLogImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/galdevia.png", UriKind.Relative));

            SettingsImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Settings-Idle.png", UriKind.Relative));
            SettingsImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Settings-Active.png", UriKind.Relative));
            SettingsImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Settings-MO.png", UriKind.Relative));
            // Selected and selected-hover both load Settings-Active.png, the same file as the
            // pressed image, so the settings button shows no separate hover look once selected.
            SettingsImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Settings-Active.png", UriKind.Relative));
            SettingsImageSelectedMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Settings-Active.png", UriKind.Relative));
            // Hover and selected-hover share PhoneMode-MO.png, and pressed and selected share
            // PhoneMode-Active.png; each is still a separate bitmap instance.
            DeskPhoneImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneSEL.png", UriKind.Relative));
            DeskPhoneImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-MO.png", UriKind.Relative));
            DeskPhoneImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-Active.png", UriKind.Relative));
            DeskPhoneImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-Active.png", UriKind.Relative));
            DeskPhoneImageSelectedMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-MO.png", UriKind.Relative));
            // Popup entry images for the desk-phone mode; LoadModeImages loaded the same files a
            // moment earlier.
            DeskPhoneImagePopupImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/DeskTelePopup.png", UriKind.Relative));
            DeskPhoneImagePopupImageSel = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/DeskPopupSel.png", UriKind.Relative));
            UseComputerImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-Active.png", UriKind.Relative));
            UseComputerImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-MO.png", UriKind.Relative));
            UseComputerImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-Active.png", UriKind.Relative));
            UseComputerImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-Active.png", UriKind.Relative));
            UseComputerImageSelectedMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-MO.png", UriKind.Relative));
            // Status images for a lost or pending connection, kept next to the mode buttons.
            UseDisconnectedImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Disconnected.png", UriKind.Relative));
            UseDisconnectedImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Disconnected-MO.png", UriKind.Relative));
            // Cancel button in three states, from Cancel.png, CancelMO.png and CancelMD.png.
            CancelBImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Cancel.png", UriKind.Relative));
            CancelBMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CancelMO.png", UriKind.Relative));
            CancelBMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CancelMD.png", UriKind.Relative));
            UseConnectingImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Connecting.png", UriKind.Relative));
            ComputerImagePopupImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompModePopup.png", UriKind.Relative));
            ComputerImagePopupImageSel = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompModePopupSel.png", UriKind.Relative));
            // The telecommuter popup's normal image shares DeskTelePopup.png with the desk-phone
            // popup entry; only the selected files differ.
            TeleCommuterPopupImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/DeskTelePopup.png", UriKind.Relative));
            TeleCommuterPopupImageSel = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/TelePopupSel.png", UriKind.Relative));
            UseTelecommuterImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-Idle.png", UriKind.Relative));
            UseTelecommuterImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-MO.png", UriKind.Relative));
            UseTelecommuterImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-Idle.png", UriKind.Relative));
            ContactCardConfImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/conf.png", UriKind.Relative)); //ContactCardConference
            // Dial-pad toggle images; the selected state has its own dialpadSel.png instead of
            // reusing the pressed file.
            DialPadImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/dialpad.png", UriKind.Relative));
            DialPadImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/dialpadMO.png", UriKind.Relative));
            DialPadImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/dialpadMD.png", UriKind.Relative));
            DialPadImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/dialpadSel.png", UriKind.Relative));
            // Large and small phone buttons; only the small one gets a hover image.
            BigPhoneButtonImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/toastAccept.PNG", UriKind.Relative));
            SmallPhoneButtonImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/SmallPhoneIcon.PNG", UriKind.Relative));
            SmallPhoneButtonMouseoverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/SmallPhoneMouseOverIcon.PNG", UriKind.Relative));

            //Collaboration images (not found on CCB)
            CollabIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Collab-Idle.png", UriKind.Relative));
            // These share base names with the call-bar collaboration files but come from the icons
            // folder, not icons/CCBar.
            CollabMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Collab-MO.png", UriKind.Relative));
            CollabMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Collab-Active.png", UriKind.Relative));

            // Toast phone image; the last image LoadImages assigns.
            ToastPhoneImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhIco-09.png", UriKind.Relative));
        }

        /// <summary>
        /// Loads the four call-bar groups (phone, collaboration, video, speaker) before the older
        /// call buttons. The call-bar phone loader also pulls in the call-bar keypad, hold and mute
        /// images at its end.
        /// </summary>
        private void LoadCallControlImages()
        {
            LoadCCBPhoneImages();

            LoadCCBCollabImages();

            LoadCCBVideoImages();
            LoadCCBSpeakerImages();

            // Older end-call set, separate from CCBEndCall; the resting file carries a 2 in its
            // name.
            EndCallImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/endcall2.png", UriKind.Relative));
            EndCallImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/endcallMO.png", UriKind.Relative));
            EndCallImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/endcallMD.png", UriKind.Relative));

            // Hold images; the resting file carries a 1 in its name, the others use the MO and ON
            // suffixes.
            HoldCallImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/holdcall1.png", UriKind.Relative)); 
            HoldCallImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/holdcallMO.png", UriKind.Relative));
            HoldCallImageON = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/holdcallON.png", UriKind.Relative));

            // Unmute gets an ON image; mute below gets only resting and hover.
            UnmuteImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Unmute.png", UriKind.Relative));
            UnmuteImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/UnmuteMO.png", UriKind.Relative));
            UnmuteImageON = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/UnmuteON.png", UriKind.Relative));
            MuteImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Mute.png", UriKind.Relative));
            MuteImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MuteMO.png", UriKind.Relative));
 
            // Conference button images in three states.
            ConferenceImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/conference.png", UriKind.Relative));
            ConferenceImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/conferenceMO.png", UriKind.Relative));
            ConferenceImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/conferenceMD.png", UriKind.Relative));

            // Toast accept picture and the vertical bar, both single-state.
            ToastAcceptImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/toastAccept.png", UriKind.Relative));
            VerticalBarImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/VerticalBar.png", UriKind.Relative));
            // Make-call images; the hover and pressed files start with a capital M, unlike the
            // resting makecall1.png.
            MakeCallImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/makecall1.png", UriKind.Relative));
            MakeCallImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakecallMO.png", UriKind.Relative));
            MakeCallImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakecallMD.png", UriKind.Relative));
            // Transfer and extend images, with extend loaded between the transfer resting and
            // hover images; the order doesn't change the result.
            TransferCallImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/transfercall.png", UriKind.Relative));
            ExtendCallImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/extendcall.png", UriKind.Relative));
            TransferCallImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/transfercallMO.png", UriKind.Relative));
            TransferCallImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/transfercallMD.png", UriKind.Relative));

            // Disabled speaker image, loaded before the on and muted sets.
            SpeakDisabledImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/speaker_disabled.png", UriKind.Relative));
            
            SpeakOnImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakeron.png", UriKind.Relative));
            SpeakOnImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakeronMO.png", UriKind.Relative));
            SpeakOnImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakeronMD.png", UriKind.Relative));
            
            // Muted speaker set in four states, ending with the ON image.
            SpeakMutedImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakermuted.png", UriKind.Relative));
            SpeakMutedImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakermutedMO.png", UriKind.Relative));
            SpeakMutedImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakermutedMD.png", UriKind.Relative));
            SpeakMutedImageON = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakermutedON.png", UriKind.Relative));

            // Arrow and disclosure images, with a separate selected disclosure file.
            ArrowImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/arrow.png", UriKind.Relative));
            DisclosureImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Disclosure.png", UriKind.Relative));
            DisclosureImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/DisclosureSelected.png", UriKind.Relative));
            // The disclaimer is set inside the call-control group even though it uses the video
            // warning file, which LoadVideoImages also loads into VideoWarningImage.
            DisclaimerImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoWarning.png", UriKind.Relative));
        }

        /// <summary>
        /// Loads the call-bar phone, bridge, end-call, ellipses, audio, close and IM buttons from
        /// icons/CCBar, and ends by loading the call-bar keypad, hold and mute images.
        /// </summary>
        private void LoadCCBPhoneImages()
        {
            // Phone button files: Phone-Idle, Phone-MO, Phone-Active, Phone-ActiveMO, Phone-Mute
            // and Phone-MuteMO; the hold files below are named PhoneHold with no hyphen.
            CCBPhoneIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Phone-Idle.png", UriKind.Relative));
            CCBPhoneMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Phone-MO.png", UriKind.Relative));
            CCBPhoneActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Phone-Active.png", UriKind.Relative));
            CCBPhoneActiveMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Phone-ActiveMO.png", UriKind.Relative));
            CCBPhoneMuteImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Phone-Mute.png", UriKind.Relative));
            CCBPhoneMuteMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Phone-MuteMO.png", UriKind.Relative));
            CCBPhoneHoldImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/PhoneHold.png", UriKind.Relative));
            CCBPhoneHoldMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/PhoneHold-MO.png", UriKind.Relative));
            // Bridge button in resting and hover states, loaded in the middle of the phone images.
            CCBBridgeIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Bridge-Idle.png", UriKind.Relative));
            CCBBridgeMouseOverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Bridge-MO.png", UriKind.Relative));
            // Speaker-mute-active images for the phone button use the PhoneSpMute files; the hover
            // image is PhoneSpMute-MO.png.
            CCBPhoneSpeakerMuteActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/PhoneSpMute-Active.png", UriKind.Relative));
            CCBPhoneSpeakerMuteActiveMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/PhoneSpMute-MO.png", UriKind.Relative));
            // Unavailable phone image, used alongside the unavailable end-call image loaded just
            // below.
            CCBPhoneUnavailableImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Phone-Unavailable.png", UriKind.Relative));
            // End-call button in four states: idle, MO, MD and unavailable.
            CCBEndCallIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/EndCall-Idle.png", UriKind.Relative));
            CCBEndCallMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/EndCall-MO.png", UriKind.Relative));
            CCBEndCallMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/EndCall-MD.png", UriKind.Relative));
            CCBEndCallUnavailableImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/EndCall-Unavailable.png", UriKind.Relative));
            // Ellipses button in the four-state idle, MO, active and active-MO pattern.
            CCBEllipsesIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Ellipses-Idle.png", UriKind.Relative));
            CCBEllipsesMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Ellipses-MO.png", UriKind.Relative));
            CCBEllipsesActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Ellipses-Active.png", UriKind.Relative));
            CCBEllipsesActiveMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Ellipses-ActiveMO.png", UriKind.Relative));
            // Audio files use a lowercase stem with uppercase state suffixes, e.g. audio-IDLE.png
            // and audio-ACTIVE.png.
            CCBAudioIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/audio-IDLE.png", UriKind.Relative));
            CCBAudioMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/audio-MO.png", UriKind.Relative));
            CCBAudioActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/audio-ACTIVE.png", UriKind.Relative));

            // Close button files use the same lowercase-stem pattern, with IDLE, MO and MD
            // suffixes.
            CCBCloseIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/close-IDLE.png", UriKind.Relative));
            CCBCloseMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/close-MO.png", UriKind.Relative));
            CCBCloseMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/close-MD.png", UriKind.Relative));
    
            CCBImFocusImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/IM.png", UriKind.Relative));
            CCBImFocusImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/IM.png", UriKind.Relative));

            // IM hover and pressed images, from ImMouseOver.png and ImMouseDown.png.
            CCBImMouseOverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/ImMouseOver.png", UriKind.Relative));
            CCBImMouseDownImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/ImMouseDown.png", UriKind.Relative));

            // The call-bar keypad, hold and mute images load from here, not directly from
            // LoadCallControlImages, so they appear only when this method runs.
            LoadCCBDialpadImages();
        }


        /// <summary>
        /// Call-bar keypad, hold and mute buttons. File names use uppercase state suffixes; for
        /// example the held-and-hovered hold button loads hold-ACTIVE-MO.png.
        /// </summary>
        private void LoadCCBDialpadImages()
        {
            // Keypad button in three states from the dp files; it has no active-hover image.
            CCBDialpadIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/dp-IDLE.png", UriKind.Relative));
            CCBDialpadMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/dp-MO.png", UriKind.Relative));
            CCBDialpadActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/dp-ACTIVE.png", UriKind.Relative));
            // Hold button in four states, ending with hold-ACTIVE-MO.png.
            CCBHoldIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/hold-IDLE.png", UriKind.Relative));
            CCBHoldMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/hold-MO.png", UriKind.Relative));
            CCBHoldActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/hold-ACTIVE.png", UriKind.Relative));
            CCBHoldActiveMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/hold-ACTIVE-MO.png", UriKind.Relative));
            // Mute button in four states, ending with mute-ACTIVE-MO.png.
            CCBMuteIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/mute-IDLE.png", UriKind.Relative));
            CCBMuteMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/mute-MO.png", UriKind.Relative));
            CCBMuteActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/mute-ACTIVE.png", UriKind.Relative));
            CCBMuteActiveMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/mute-ACTIVE-MO.png", UriKind.Relative));
         

        }
        
        /// <summary>
        /// Call-bar collaboration button, its dial-launch control, menus, send-details button and
        /// clipboard image, all from icons/CCBar.
        /// </summary>
        private void LoadCCBCollabImages()
        {
            // Collaboration button in the four-state pattern plus Collab-Unavailable.png.
            CCBCollabIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab-Idle.png", UriKind.Relative));
            CCBCollabMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab-MO.png", UriKind.Relative));
            CCBCollabActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab-Active.png", UriKind.Relative));
            CCBCollabActiveMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab-ActiveMO.png", UriKind.Relative));
            CCBCollabUnavailableImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab-Unavailable.png", UriKind.Relative));

            // Glow image and dial-launch button; the dial-launch pressed property loads the
            // _Active file.
            CCBCollabGlow = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab_Glow.png", UriKind.Relative));
            CCBCollabDialLaunchIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab_DialLaunch_Idle.png", UriKind.Relative));
            CCBCollabDialLaunchMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab_DialLaunch_MO.png", UriKind.Relative));
            CCBCollabDialLaunchMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab_DialLaunch_Active.png", UriKind.Relative));
            // Menu images; CCBCollabMenu loads Collab_DialLaunch_Menu.png, not a file named after
            // the property.
            CCBCollabPhoneMenu = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab_Phone_Menu.png", UriKind.Relative));
            CCBCollabAirplaneMenu = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab_airplane_menu.png", UriKind.Relative));
            CCBCollabMenu = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab_DialLaunch_Menu.png", UriKind.Relative));

            // Send-details files use underscores, e.g. SendDetails_MO.png, unlike the hyphens in
            // most call-bar files.
            CCBSendDetailsMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/SendDetails_MO.png", UriKind.Relative));
            CCBSendDetailsMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/SendDetails_MD.png", UriKind.Relative));
            CCBSendDetailsIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/SendDetails_Idle.png", UriKind.Relative));
            CCBClipboardImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/clipboard.png", UriKind.Relative));
            CCBClipboardImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/clipboard.png", UriKind.Relative));
            // Dial-in and three-headed menu images, the last two collaboration images.
            CCBCollabDialInMenu = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab_DialInMenu.png", UriKind.Relative));
            CCBCollab3HeadedMenu = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Collab_3Headed_menu.png", UriKind.Relative));
        }
        /// <summary>
        /// Call-bar video button plus the video-pop tab, pause, end and direction images.
        /// </summary>
        private void LoadCCBVideoImages()
        {
            // Video button in the four-state pattern, then blocked, blocked-hover and unavailable
            // images.
            CCBVideoIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Video-Idle.png", UriKind.Relative));
            CCBVideoMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Video-MO.png", UriKind.Relative));
            CCBVideoActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Video-Active.png", UriKind.Relative));
            CCBVideoActiveMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Video-ActiveMO.png", UriKind.Relative));
            CCBVideoBlockedImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Video-Blocked.png", UriKind.Relative));
            CCBVideoBlockedMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Video-BlockedMO.png", UriKind.Relative));
            CCBVideoUnavailableImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/Video-Unavailable.png", UriKind.Relative));

            // Selected video tab image from VideoTabSelected.png.
            CCBVideoPopActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/VideoTabSelected.png", UriKind.Relative));
            // Pause button from the VidMute files; the active image is VidMute-MD.png and the
            // active-hover image is VidMute-ACTIVE-MO.png.
            CCBVideoPopPauseIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/VidMute-Idle.png", UriKind.Relative));
            CCBVideoPopPauseMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/VidMute-MO.png", UriKind.Relative));
            CCBVideoPopPauseActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/VidMute-MD.png", UriKind.Relative));
            CCBVideoPopPauseActiveMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/VidMute-ACTIVE-MO.png", UriKind.Relative));
            // End button from the VideoStop files in three states.
            CCBVideoPopEndIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/VideoStop-Idle.png", UriKind.Relative));
            CCBVideoPopEndMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/VideoStop-MO.png", UriKind.Relative));
            CCBVideoPopEndActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/VideoStop-MD.png", UriKind.Relative));
            // Receive-only, send-and-receive and spinner images, each single-state.
            CCBVideoReceiveOnlyImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/ReceiveOnly.png", UriKind.Relative));
            CCBVideoSendReceiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/SendAndReceive.png", UriKind.Relative));
            CCBVideoSpinnerImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/VideoSpinner.png", UriKind.Relative));

          
        }
        /// <summary>
        /// Call-bar speaker-mute button, the last call-bar group LoadCallControlImages loads.
        /// </summary>
        private void LoadCCBSpeakerImages()
        {
            // Four-state speaker-mute set from the SPMute files, ending with SPMute-ACTIVE-MO.png.
            CCBSpeakerMuteIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/SPMute-Idle.png", UriKind.Relative));
            CCBSpeakerMuteMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/SPMute-MO.png", UriKind.Relative));
            CCBSpeakerMuteActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/SPMute-ACTIVE.png", UriKind.Relative));
            CCBSpeakerMuteActiveMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CCBar/SPMute-ACTIVE-MO.png", UriKind.Relative));
           
           
        }

        /// <summary>
        /// Theme previews, separator, chevrons and contact button images.
        /// </summary>
        private void LoadGeneralImages()
        {
            GaldeviaDefaultThemeImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/alttheme.png", UriKind.Relative));
            GaldeviaLiteThemeImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/classictheme.png", UriKind.Relative));

            ASeparator = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/ASeparator.png", UriKind.Relative));

            // chevron 
            ChevronImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevron.png", UriKind.Relative));
            // The standard chevron's hover and pressed images, from chevronMO.png and
            // chevronMD.png.
            ChevronImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronMO.png", UriKind.Relative));
            ChevronImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronMD.png", UriKind.Relative));
            // Alt chevrons are single images, one of them black, with no mouse-state files.
            ChevronAltImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronAlt.png", UriKind.Relative));
            ChevronAltBlackImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronAltBlack.png", UriKind.Relative));
            // Green chevron in three states from the chevronGreen files.
            ChevronGreenImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronGreen.png", UriKind.Relative));
            ChevronGreenImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronGreenMO.png", UriKind.Relative));
            ChevronGreenImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronGreenMD.png", UriKind.Relative));

            // contacts

            ContactIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CTCiconCirc4-01.png", UriKind.Relative));
            // These two set the backing fields directly instead of going through the properties;
            // the result is the same, because the accessors only store and return the field.
            contactMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CTCiconCirc4-MO-01.png", UriKind.Relative));
            contactMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CTCiconCirc4-MD-01.png", UriKind.Relative));
        }
       
        /// <summary>
        /// Forwarding and voicemail-forwarding images in their mouse and selected states.
        /// </summary>
        private void LoadForwardingImages()
        {
            // Resting, hover and pressed forwarding images from Forward-Idle, Forward-MO and
            // Forward-Active.
            ForwardingImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Forward-Idle.png", UriKind.Relative));
            ForwardingImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Forward-MO.png", UriKind.Relative));
            ForwardingImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Forward-Active.png", UriKind.Relative));
            // Selected reuses Forward-Active.png (the pressed file), and selected-hover reuses
            // Forward-MO.png.
            ForwardingImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Forward-Active.png", UriKind.Relative));
            ForwardingImageSelectedMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Forward-MO.png", UriKind.Relative));
            // The off image loads Forward-Idle.png, the same file as the resting image.
            ForwardingOffImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Forward-Idle.png", UriKind.Relative));

            // Voicemail forwarding images; the base file uses an underscore and the state files
            // add -MD or -MO.
            ForwardingVoiceMailImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail.png", UriKind.Relative));
            ForwardingVoiceMailImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-MD.png", UriKind.Relative));
            ForwardingVoiceMailImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-MO.png", UriKind.Relative));
            ForwardingVoiceMailImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-MD.png", UriKind.Relative));
            ForwardingVoiceMailImageSelectedMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-MO.png", UriKind.Relative));
        }
        /// <summary>
        /// Video-window images, badges, and the escalate and maybe buttons.
        /// </summary>
        private void LoadVideoImages()
        {
            // Camera-missing image, loaded first in the video group.
            NoCameraImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoNoCamera.PNG", UriKind.Relative));

            // Active video images in three mouse states from the videoActive files.
            VideoActiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoActive.PNG", UriKind.Relative));
            VideoActiveImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoActiveMO.PNG", UriKind.Relative));
            VideoActiveImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoActiveMD.PNG", UriKind.Relative));

            // The inactive image is loaded from the pending file.
            VideoInactiveImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPending.PNG", UriKind.Relative));

            // Pause images in four states, ending with videoPauseON.PNG.
            VideoMuteImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPause.PNG", UriKind.Relative));
            VideoMuteImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPauseMO.PNG", UriKind.Relative));
            VideoMuteImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPauseMD.PNG", UriKind.Relative)); 
            VideoMuteImageON = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPauseON.PNG", UriKind.Relative));

            // Close images use a lowercase .png extension, unlike most of this group's .PNG files.
            VideoCloseImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoClose.png", UriKind.Relative));
            VideoCloseImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoCloseMO.png", UriKind.Relative));
            VideoCloseImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoCloseMD.png", UriKind.Relative));

            // Paused picture, separate from the pause button.
            VideoPausedImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPaused.png", UriKind.Relative));

            // Warning and information badges, loaded from VideoWarning.PNG and VideoInfo.PNG.
            VideoWarningImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoWarning.PNG", UriKind.Relative));
            VideoInformationImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoInfo.PNG", UriKind.Relative));

            // Escalate button in three states from the MakeVideoCall files.
            EscalateToVideoImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakeVideoCall-Idle.png", UriKind.Relative));
            EscalateToVideoImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakeVideoCall-MO.png", UriKind.Relative));
            EscalateToVideoImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakeVideoCall-MD.png", UriKind.Relative));

            // Video-maybe button in three states from the VideoMaybe files.
            VideoMaybeImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoMaybe-Idle.png", UriKind.Relative));
            VideoMaybeImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoMaybe-MO.png", UriKind.Relative));
            VideoMaybeImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoMaybe-MD.png", UriKind.Relative));
 
        }

        /// <summary>
        /// Keypad close image and the twelve keys in resting, pressed and rollover states; file
        /// names start with B followed by the digit, star or sharp.
        /// </summary>
        private void LoadDialPadKeyImages()
        {
            // Close image loaded from CloseDialPad.png before the keys.
            DialPadKeyCloseImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CloseDialPad.png", UriKind.Relative));

            // Resting key images B0 to B9, then Bstar and Bsharp.
            DialPadKey0Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B0.png", UriKind.Relative));
            DialPadKey1Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B1.png", UriKind.Relative));
            DialPadKey2Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B2.png", UriKind.Relative));
            DialPadKey3Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B3.png", UriKind.Relative));
            DialPadKey4Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B4.png", UriKind.Relative));
            DialPadKey5Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B5.png", UriKind.Relative));
            DialPadKey6Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B6.png", UriKind.Relative));
            DialPadKey7Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B7.png", UriKind.Relative));
            DialPadKey8Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B8.png", UriKind.Relative));
            DialPadKey9Image = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B9.png", UriKind.Relative));
            DialPadKeyStarImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bstar.png", UriKind.Relative));
            DialPadKeySharpImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bsharp.png", UriKind.Relative));
            
            // Pressed images; each file is the resting name with _pressed, in the same key order.
            DialPadKey0PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B0_pressed.png", UriKind.Relative));
            DialPadKey1PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B1_pressed.png", UriKind.Relative));
            DialPadKey2PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B2_pressed.png", UriKind.Relative));
            DialPadKey3PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B3_pressed.png", UriKind.Relative));
            DialPadKey4PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B4_pressed.png", UriKind.Relative));
            DialPadKey5PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B5_pressed.png", UriKind.Relative));
            DialPadKey6PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B6_pressed.png", UriKind.Relative));
            DialPadKey7PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B7_pressed.png", UriKind.Relative));
            DialPadKey8PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B8_pressed.png", UriKind.Relative));
            DialPadKey9PressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B9_pressed.png", UriKind.Relative));
            DialPadKeyStarPressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bstar_pressed.png", UriKind.Relative));
            DialPadKeySharpPressImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bsharp_pressed.png", UriKind.Relative));

            // Rollover images, keys 1 to 9 first.
            DialPadKey1RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B1_rollover.png", UriKind.Relative));
            DialPadKey2RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B2_rollover.png", UriKind.Relative));
            DialPadKey3RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B3_rollover.png", UriKind.Relative));
            DialPadKey4RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B4_rollover.png", UriKind.Relative));
            DialPadKey5RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B5_rollover.png", UriKind.Relative));
            DialPadKey6RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B6_rollover.png", UriKind.Relative));
            DialPadKey7RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B7_rollover.png", UriKind.Relative));
            DialPadKey8RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B8_rollover.png", UriKind.Relative));
            DialPadKey9RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B9_rollover.png", UriKind.Relative));
            // Key 0's rollover image is loaded after key 9, then star and sharp.
            DialPadKey0RolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/B0_rollover.png", UriKind.Relative));
            DialPadKeyStarRolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bstar_rollover.png", UriKind.Relative));
            DialPadKeySharpRolloverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bsharp_rollover.png", UriKind.Relative));
        }

        /// <summary>
        /// Phone-number type icons from the 2013-suffixed files.
        /// </summary>
        private void LoadPhoneTypeImages()
        {
            // Home, work, mobile and other icons, one file each.
            HomeImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/home2013.png", UriKind.Relative));
            WorkImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/work2013.png", UriKind.Relative));
            MobileImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/mobile2013.png", UriKind.Relative));
            OtherImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/other2013.png", UriKind.Relative));
            // The video type reuses work2013.png, so it shows the work picture in a separate
            // bitmap.
            VideoImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/work2013.png", UriKind.Relative));
        }

        /// <summary>
        /// Message-waiting indicator images, three states for each case.
        /// </summary>
        private void LoadMessageWaitingIndicatorImages()
        {
            // No-message images for resting, hover and pressed.
            NoMessageWaitingIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/NoMessageWaitingIdle.png", UriKind.Relative));
            NoMessageWaitingMouseOverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/NoMessageWaitingMouseOver.png", UriKind.Relative));
            NoMessageWaitingMouseDownImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/NoMessageWaitingMouseDown.png", UriKind.Relative));
            // Message-present images for resting, hover and pressed.
            MessageWaitingIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MessageWaitingIdle.png", UriKind.Relative));
            MessageWaitingMouseOverImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MessageWaitingMouseOver.png", UriKind.Relative));
            MessageWaitingMouseDownImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/MessageWaitingMouseDown.png", UriKind.Relative));
        }
        /// <summary>
        /// Keypad-window buttons from icons/Dialpad: close, voice, video, redial and clear.
        /// </summary>
        private void LoadDialpadImages()
        {


            // Close button in three states from the Close files.
            DpCloseIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Close-Idle.png", UriKind.Relative));
            DpCloseMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Close-MO.png", UriKind.Relative));
            DpCloseMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Close-MD.png", UriKind.Relative));

            // Voice button in three states from the Voice files.
            DpVoiceIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Voice-Idle.png", UriKind.Relative));
            DpVoiceMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Voice-MO.png", UriKind.Relative));
            DpVoiceMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Voice-MD.png", UriKind.Relative));
          
            // Video button in three mouse states from the Video files.
            DpVideoIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Video-Idle.png", UriKind.Relative));
            DpVideoMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Video-MO.png", UriKind.Relative));
            DpVideoMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Video-MD.png", UriKind.Relative));
            // Unavailable video image, the only non-mouse state in this group.
            DpVideoUnavailImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Video-Unavailable.png", UriKind.Relative));
            
            // Redial button in three states from the Redial files.
            DpRedialIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Redial-Idle.png", UriKind.Relative));
            DpRedialMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Redial-MO.png", UriKind.Relative));
            DpRedialMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Redial-MD.png", UriKind.Relative));

            // Clear button in three states, the last images this loader sets.
            DpClearIdleImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Clear-Idle.png", UriKind.Relative));
            DpClearMOImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Clear-MO.png", UriKind.Relative));
            DpClearMDImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/Dialpad/Clear-MD.png", UriKind.Relative));

        }


        /// <summary>
        /// Loads the desk-phone, computer and telecommuter mode images and their popup entries.
        /// LoadImages calls this and then assigns the same properties from the same files again, so
        /// these bitmaps are replaced before Initialize returns.
        /// </summary>
        private void LoadModeImages()
        {
            // Desk-phone images in the same file pattern used by LoadImages.
            DeskPhoneImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneSEL.png", UriKind.Relative));
            DeskPhoneImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-MO.png", UriKind.Relative));
            DeskPhoneImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-Active.png", UriKind.Relative));
            DeskPhoneImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-Active.png", UriKind.Relative));
            DeskPhoneImageSelectedMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-MO.png", UriKind.Relative));
            DeskPhoneImagePopupImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/DeskTelePopup.png", UriKind.Relative));
            DeskPhoneImagePopupImageSel = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/DeskPopupSel.png", UriKind.Relative));
            // Computer-mode images and popup entries in the same file pattern used by LoadImages.
            UseComputerImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-Active.png", UriKind.Relative));
            UseComputerImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-MO.png", UriKind.Relative));
            UseComputerImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-Active.png", UriKind.Relative));
            UseComputerImageSelected = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-Active.png", UriKind.Relative));
            UseComputerImageSelectedMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompMode-MO.png", UriKind.Relative));
            ComputerImagePopupImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompModePopup.png", UriKind.Relative));
            ComputerImagePopupImageSel = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/CompModePopupSel.png", UriKind.Relative));

            // Telecommuter popup and mode images; resting and pressed both use PhoneMode-Idle.png.
            TeleCommuterPopupImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/DeskTelePopup.png", UriKind.Relative));
            TeleCommuterPopupImageSel = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/TelePopupSel.png", UriKind.Relative));
            UseTelecommuterImage = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-Idle.png", UriKind.Relative));
            UseTelecommuterImageMouseOver = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-MO.png", UriKind.Relative));
            UseTelecommuterImageMouseDown = CreateTargetBitmapImage(new Uri("/" + myConfigurationDataManager.IconAssembly + ";component/icons/PhoneMode-Idle.png", UriKind.Relative));

        }

        /// <summary>
        /// Creates one bitmap for the given URI. Every image in the store goes through here, so a
        /// change to cache, decode or freeze settings applies to them all. The result is not
        /// frozen, so it can be used only on the thread that created it.
        /// </summary>
        private BitmapImage CreateTargetBitmapImage(Uri sURI)
        {
            // A new instance on each call; two properties that load the same file still get
            // separate objects.
            BitmapImage tBI = new BitmapImage();
            // Sets caching to the Default option, the same value a new BitmapImage starts with.
            tBI.CacheOption = BitmapCacheOption.Default;
            // BitmapImage settings must be made between BeginInit and EndInit; the source is set
            // inside that block.
            tBI.BeginInit();
            // A relative URI, resolved by WPF as a pack URI into the assembly named by
            // IconAssembly.
            tBI.UriSource = sURI;
            // Completes initialization with the URI set; any exception from here is not caught and
            // propagates to the loader that made the call.
            tBI.EndInit();

            // Returns the unfrozen bitmap to the loader, which stores it in its property.
            return tBI;
        }

    }
}
