/*
 * Loads the add-in's button and icon bitmaps from a resource assembly whose name comes from
 * configuration, and hands them out as properties for the user interface to read. The constructor
 * only captures the bootstrapper's configuration manager; nothing is loaded until Initialize runs,
 * which logs through the service locator's logger and then calls LoadImages. LoadImages runs seven
 * area loaders (dial pad keys, call control, video, forwarding, general, phone type and message
 * waiting) and then fills the main-window, tray and connection-state images itself. Every image
 * goes through CreateTargetBitmapImage with a relative pack URI of the form
 * /IconAssembly;component/icons/file. Several properties are stubs that return null and ignore
 * assignment, and the IManageable members report success without doing any work.
 */
using System;
using System.Diagnostics;
using System.Windows.Media.Imaging;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// Holds one BitmapImage per visual state of each control, such as idle, mouse over, mouse
    /// down, selected or on, so a view changes a control's look by reading a different property.
    /// Until Initialize has run, every image field is null, so anything that reads an image earlier
    /// gets null.
    /// </summary>
    public class LyncImageStore : IImageStore, IManageable
    {
        /// <summary>
        /// Prefix put in front of this class's log messages so its entries can be picked out in a
        /// shared log; only Initialize writes a message with it.
        /// </summary>
        private const string LOGTAG = "LyncImageStore: ";

        /// <summary>
        /// Set by the constructor, which reads the bootstrapper's ConfigurationDataManager from it
        /// once; no other member of this class reads this field.
        /// </summary>
        private LyncBootstrapper myBootstrapper = null;
        /// <summary>
        /// Source of IconAssembly, the assembly name placed at the start of every image URI. It is
        /// read again for each image while loading, so the name in effect when Initialize runs
        /// decides which assembly all images come from.
        /// </summary>
        private IConfigurationDataManager myConfigurationDataManager = null;

        /// <summary>
        /// Backing fields for the public image properties. Every write to them in this class goes
        /// through the matching property setter, either from the Load helpers during Initialize or
        /// from outside callers.
        /// </summary>
        private BitmapImage endCallImage;
        private BitmapImage endCallImageMouseOver;
        private BitmapImage endCallImageMouseDown;
        private BitmapImage dialPadKeyCloseImage;
        /// <summary>
        /// Normal-state images for the twelve dial pad keys, loaded from B0.png through B9.png plus
        /// Bstar.png and Bsharp.png.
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
        /// Pressed-state counterparts of the twelve key images, loaded from the files with the same
        /// base name and a _pressed suffix, for example B4_pressed.png for key 4.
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
        /// Rollover (hover) counterparts of the twelve key images, loaded from the files with a
        /// _rollover suffix, for example Bstar_rollover.png for the star key.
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
        /// Logo image, exposed through the property named GaldeviaLogImage and loaded from
        /// galdevia.png.
        /// </summary>
        private BitmapImage galdeviaLogoImage;
        /// <summary>
        /// Settings button states; settingsImageSEL and settingsImageSELMO back the
        /// SettingsImageSelected and SettingsImageSelectedMouseOver properties.
        /// </summary>
        private BitmapImage settingsImage;
        private BitmapImage settingsImageMouseOver;
        private BitmapImage settingsImageMouseDown;
        private BitmapImage settingsImageSEL;
        private BitmapImage settingsImageSELMO;
        /// <summary>
        /// Desk phone button states, with the same five-state layout as the settings fields: idle,
        /// mouse over, mouse down, selected and selected with mouse over.
        /// </summary>
        private BitmapImage deskPhoneImage;
        private BitmapImage deskPhoneImageMouseOver;
        private BitmapImage deskPhoneImageMouseDown;
        private BitmapImage deskPhoneImageSEL;
        private BitmapImage deskPhoneImageSELMO;
        /// <summary>
        /// Use-computer button states; unlike desk phone, the selected and selected mouse-over
        /// fields are declared further down, next to the connection-state images.
        /// </summary>
        private BitmapImage useComputerImage;
        private BitmapImage useComputerImageMouseOver;
        private BitmapImage useComputerImageMouseDown;
        private BitmapImage useComputerImageSelected;
        /// <summary>
        /// Connection-state images for the disconnected and connecting states; LoadImages fills
        /// them last, after the tray images.
        /// </summary>
        private BitmapImage useDisconnectedImageSelected;
        private BitmapImage useConnectingImage;
        private BitmapImage useDisconnectedImageMouseOver;
        private BitmapImage useComputerImageSelectedMouseOver;
        /// <summary>
        /// Telecommuter button states. They are loaded from the desk phone files (deskphone.png,
        /// deskphoneMO.png, deskphoneMD.png), but each load creates its own BitmapImage object,
        /// separate from the desk phone ones.
        /// </summary>
        private BitmapImage useTelecommuterImage;
        private BitmapImage useTelecommuterImageMouseOver;
        private BitmapImage useTelecommuterImageMouseDown;
        /// <summary>
        /// Conference image for the contact card, loaded from conf.png.
        /// </summary>
        private BitmapImage contactCardConfImage;
        /// <summary>
        /// Dial pad toggle button in four states: idle, mouse over, mouse down and selected.
        /// </summary>
        private BitmapImage dialPadImage;
        private BitmapImage dialPadImageMouseOver;
        private BitmapImage dialPadImageMouseDown;
        private BitmapImage dialPadImageSelected;
        /// <summary>
        /// Hold button images: idle, mouse over and ON, with no mouse-down image.
        /// </summary>
        private BitmapImage holdCallImage;
        private BitmapImage holdCallImageMouseOver;
        private BitmapImage holdCallImageON;
        /// <summary>
        /// Mute and unmute button images; unmute has idle, mouse over and ON, while mute has only
        /// idle and mouse over.
        /// </summary>
        private BitmapImage unmuteImage;
        private BitmapImage muteImage;
        private BitmapImage unmuteImageMouseOver;
        private BitmapImage muteImageMouseOver;
        private BitmapImage unmuteImageON;
        /// <summary>
        /// Conference button in idle, mouse over and mouse down states.
        /// </summary>
        private BitmapImage conferenceImage;
        private BitmapImage conferenceImageMouseOver;
        private BitmapImage conferenceImageMouseDown;
        /// <summary>
        /// Accept image loaded from toastAccept.png; BigPhoneButtonImage is loaded from a file
        /// written toastAccept.PNG as a separate BitmapImage object.
        /// </summary>
        private BitmapImage toastAcceptImage;
        /// <summary>
        /// Vertical bar image, loaded from VerticalBar.png.
        /// </summary>
        private BitmapImage verticalBarImage;
        /// <summary>
        /// Make-call button in idle, mouse over and mouse down states.
        /// </summary>
        private BitmapImage makeCallImage;
        private BitmapImage makeCallImageMouseOver;
        private BitmapImage makeCallImageMouseDown;
        /// <summary>
        /// Transfer button states plus the single extend-call image, which has no hover or pressed
        /// variant.
        /// </summary>
        private BitmapImage transferCallImage;
        private BitmapImage extendCallImage;
        private BitmapImage transferCallImageMouseOver;
        private BitmapImage transferCallImageMouseDown;
        /// <summary>
        /// Speaker images: one disabled image, three states for speaker on, and four for speaker
        /// muted, the muted set including an ON image.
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
        /// Arrow image, loaded from arrow.png.
        /// </summary>
        private BitmapImage arrowImage;
        /// <summary>
        /// Disclosure image in normal and selected states.
        /// </summary>
        private BitmapImage disclosureImage;
        private BitmapImage disclosureImageSelected;
        /// <summary>
        /// Forwarding images; the three underscore-named fields back ForwardingImage,
        /// ForwardingOffImage and ForwardingVoiceMailImage, and the rest follow the property names.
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
        /// Disclaimer image; it is loaded from VideoWarning.png, the same base name
        /// VideoWarningImage uses (written VideoWarning.PNG there), but as a separate object.
        /// </summary>
        private BitmapImage disclaimerImage;
        /// <summary>
        /// Backing fields for CancelBImage, CancelBMDImage and CancelBMOImage, loaded from
        /// Cancel.png, CancelMD.png and CancelMO.png.
        /// </summary>
        private BitmapImage cancelBImage;
        private BitmapImage cancelBMDImage;
        private BitmapImage cancelBMOImage;
        /// <summary>
        /// Large phone button image for the main window.
        /// </summary>
        private BitmapImage bigPhoneButtonImage;
        /// <summary>
        /// Tray phone button in normal and mouse-over states.
        /// </summary>
        private BitmapImage smallPhoneButtonImage;
        private BitmapImage smallPhoneButtonMouseoverImage;
        /// <summary>
        /// Video images: the no-camera image and the states of the video active, mute and close
        /// buttons.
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
        /// <summary>
        /// Paused video image, loaded from videoPaused.png, distinct from the videoPause files used
        /// by the video mute button.
        /// </summary>
        private BitmapImage videoPausedImage;
        /// <summary>
        /// Chevron images in three colour sets: the plain set has idle, mouse over and mouse down,
        /// the alt set has two single images, and the green set has three states.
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
        /// Warning and information images for the video area.
        /// </summary>
        private BitmapImage videoWarningImage;
        private BitmapImage videoInformationImage;
        /// <summary>
        /// Escalate-to-video button states, loaded from the MakeVideoCall files.
        /// </summary>
        private BitmapImage escalateToVideoImage;
        private BitmapImage escalateToVideoImageMouseOver;
        private BitmapImage escalateToVideoImageMouseDown;
        /// <summary>
        /// Video maybe button states, loaded from the VideoMaybe files.
        /// </summary>
        private BitmapImage videoMaybeImage;
        private BitmapImage videoMaybeImageMouseOver;
        private BitmapImage videoMaybeImageMouseDown;
        /// <summary>
        /// Theme images: the default theme image is loaded from alttheme.png and the lite theme
        /// image from classictheme.png.
        /// </summary>
        private BitmapImage galdeviaDefaultThemeImage;
        private BitmapImage galdeviaLiteThemeImage;
        /// <summary>
        /// Separator image, loaded from ASeparator.png.
        /// </summary>
        private BitmapImage aSeparator;
        /// <summary>
        /// Phone type images for home, work, mobile and other numbers.
        /// </summary>
        private BitmapImage homeImage;
        private BitmapImage workImage;
        private BitmapImage mobileImage;
        private BitmapImage otherImage;

        /// <summary>
        /// Dereferences the bootstrapper at once, so a null argument throws a
        /// NullReferenceException here. The configuration manager is only captured; if it is null
        /// at this point, the failure shows up later, at the first IconAssembly read inside
        /// Initialize.
        /// </summary>
        public LyncImageStore(LyncBootstrapper bootstrapper)
        {
            // The bootstrapper reference is stored before its manager is read, so the field is set
            // even when reading the manager fails.
            myBootstrapper = bootstrapper;
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
        }

        #region IImageStore Implementation
        /// <summary>
        /// Must run before any image property is read, and needs ServiceLocator.Current set up with
        /// an ILogger, because the logger is fetched before loading starts. There is no guard
        /// against repeat calls: each call builds new BitmapImage objects and replaces every loaded
        /// image, so images already handed out keep the old objects. Any exception from a load
        /// propagates, leaving the images loaded before the failure in place and the rest
        /// unchanged.
        /// </summary>
        public void Initialize()
        {
            // Logs before loading, so a failure in LoadImages comes after this entry in the log.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Load all images files.");
            // All loading happens synchronously on the calling thread.
            LoadImages();
        }

        /// <summary>
        /// Stub: the getter returns null whatever was assigned, because the setter discards its
        /// value. Callers must cope with a null contact idle image.
        /// </summary>
        public BitmapImage ContactIdleImage
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Stub like ContactIdleImage: always null, and assignments are ignored.
        /// </summary>
        public BitmapImage ContactMOImage
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Stub like ContactIdleImage: always null, and assignments are ignored.
        /// </summary>
        public BitmapImage ContactMDImage
        {
            get { return null; }
            set { }
        }
        #endregion

        #region Miscellenous Images
        /// <summary>
        /// Message-waiting indicator images, with idle, mouse-over and mouse-down states for both
        /// the no-message and the message-waiting cases. LoadMessageWaitingIndicatorImages fills
        /// all six; it is the last helper LoadImages calls before its own inline loads.
        /// </summary>
        public BitmapImage NoMessageWaitingIdleImage { get; set; }
        public BitmapImage NoMessageWaitingMouseOverImage { get; set; }
        public BitmapImage NoMessageWaitingMouseDownImage { get; set; }
        /// <summary>
        /// The message-waiting set is loaded from files named after the property, for example
        /// MessageWaitingIdle.png for MessageWaitingIdleImage.
        /// </summary>
        public BitmapImage MessageWaitingIdleImage { get; set; }
        public BitmapImage MessageWaitingMouseOverImage { get; set; }
        public BitmapImage MessageWaitingMouseDownImage { get; set; }
        /// <summary>
        /// Nothing in this class assigns the collaboration images, so they stay null unless a
        /// caller sets them.
        /// </summary>
        public BitmapImage CollabIdleImage { get; set; }
        public BitmapImage CollabMOImage { get; set; }
        public BitmapImage CollabMDImage { get; set; }
        /// <summary>
        /// Not assigned in this class; it stays null unless a caller sets it.
        /// </summary>
        public BitmapImage ToastPhoneImage { get; set; }
        /// <summary>
        /// The desk phone and computer popup images are not assigned in this class, so they stay
        /// null unless a caller sets them.
        /// </summary>
        public BitmapImage DeskPhoneImagePopupImage { get; set; }
        public BitmapImage DeskPhoneImagePopupImageSel { get; set; }
        public BitmapImage ComputerImagePopupImage { get; set; }
        public BitmapImage ComputerImagePopupImageSel { get; set; }
        /// <summary>
        /// LoadImages sets this from the useTelecommuterImage field right after
        /// UseTelecommuterImage is loaded, so both return the same BitmapImage object. If
        /// UseTelecommuterImage is replaced later, this property still holds the earlier object
        /// until Initialize runs again.
        /// </summary>
        public BitmapImage TeleCommuterPopupImage { get; set; }
        /// <summary>
        /// Not assigned in this class; it stays null unless a caller sets it.
        /// </summary>
        public BitmapImage TeleCommuterPopupImageSel { get; set; }

        /// <summary>
        /// LoadGeneralImages fills this from alttheme.png.
        /// </summary>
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

        /// <summary>
        /// LoadGeneralImages fills this from classictheme.png.
        /// </summary>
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
        #endregion

        #region Call Control Images

        /// <summary>
        /// Loaded from endcall2.png by LoadCallControlImages; the hover and pressed states come
        /// from endcallMO.png and endcallMD.png.
        /// </summary>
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

        /// <summary>
        /// Hover state of the end-call button.
        /// </summary>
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

        /// <summary>
        /// Pressed state of the end-call button.
        /// </summary>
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
        #endregion

        #region Dial Pad Key Images

        /// <summary>
        /// Loaded from CloseDialPad.png; it is the first image LoadDialPadKeyImages loads.
        /// </summary>
        public BitmapImage DialPadKeyCloseImage
        {
            get
            {
                return this.dialPadKeyCloseImage;
            }
            set
            {
                this.dialPadKeyCloseImage = value;
            }
        }

        /// <summary>
        /// Key images follow one naming scheme: key n is loaded from Bn.png, so DialPadKey7Image
        /// reads B7.png.
        /// </summary>
        public BitmapImage DialPadKey0Image
        {
            get
            {
                return this.dialPadKey0Image;
            }
            set
            {
                this.dialPadKey0Image = value;
            }
        }

        public BitmapImage DialPadKey1Image
        {
            get
            {
                return this.dialPadKey1Image;
            }
            set
            {
                this.dialPadKey1Image = value;
            }
        }

        public BitmapImage DialPadKey2Image
        {
            get
            {
                return this.dialPadKey2Image;
            }
            set
            {
                this.dialPadKey2Image = value;
            }
        }

        public BitmapImage DialPadKey3Image
        {
            get
            {
                return this.dialPadKey3Image;
            }
            set
            {
                this.dialPadKey3Image = value;
            }
        }

        public BitmapImage DialPadKey4Image
        {
            get
            {
                return this.dialPadKey4Image;
            }
            set
            {
                this.dialPadKey4Image = value;
            }
        }

        public BitmapImage DialPadKey5Image
        {
            get
            {
                return this.dialPadKey5Image;
            }
            set
            {
                this.dialPadKey5Image = value;
            }
        }

        public BitmapImage DialPadKey6Image
        {
            get
            {
                return this.dialPadKey6Image;
            }
            set
            {
                this.dialPadKey6Image = value;
            }
        }

        public BitmapImage DialPadKey7Image
        {
            get
            {
                return this.dialPadKey7Image;
            }
            set
            {
                this.dialPadKey7Image = value;
            }
        }

        public BitmapImage DialPadKey8Image
        {
            get
            {
                return this.dialPadKey8Image;
            }
            set
            {
                this.dialPadKey8Image = value;
            }
        }

        public BitmapImage DialPadKey9Image
        {
            get
            {
                return this.dialPadKey9Image;
            }
            set
            {
                this.dialPadKey9Image = value;
            }
        }

        /// <summary>
        /// The star key uses the word star in its file name, loading Bstar.png.
        /// </summary>
        public BitmapImage DialPadKeyStarImage
        {
            get
            {
                return this.dialPadKeyStarImage;
            }
            set
            {
                this.dialPadKeyStarImage = value;
            }
        }

        /// <summary>
        /// The hash key is named Sharp here and in its file, Bsharp.png.
        /// </summary>
        public BitmapImage DialPadKeySharpImage
        {
            get
            {
                return this.dialPadKeySharpImage;
            }
            set
            {
                this.dialPadKeySharpImage = value;
            }
        }

        /// <summary>
        /// Pressed images add _pressed to the key's file name; key 0 reads B0_pressed.png.
        /// </summary>
        public BitmapImage DialPadKey0PressImage
        {
            get
            {
                return this.dialPadKey0PressImage;
            }
            set
            {
                this.dialPadKey0PressImage = value;
            }
        }

        public BitmapImage DialPadKey1PressImage
        {
            get
            {
                return this.dialPadKey1PressImage;
            }
            set
            {
                this.dialPadKey1PressImage = value;
            }
        }

        public BitmapImage DialPadKey2PressImage
        {
            get
            {
                return this.dialPadKey2PressImage;
            }
            set
            {
                this.dialPadKey2PressImage = value;
            }
        }

        public BitmapImage DialPadKey3PressImage
        {
            get
            {
                return this.dialPadKey3PressImage;
            }
            set
            {
                this.dialPadKey3PressImage = value;
            }
        }

        public BitmapImage DialPadKey4PressImage
        {
            get
            {
                return this.dialPadKey4PressImage;
            }
            set
            {
                this.dialPadKey4PressImage = value;
            }
        }

        public BitmapImage DialPadKey5PressImage
        {
            get
            {
                return this.dialPadKey5PressImage;
            }
            set
            {
                this.dialPadKey5PressImage = value;
            }
        }

        public BitmapImage DialPadKey6PressImage
        {
            get
            {
                return this.dialPadKey6PressImage;
            }
            set
            {
                this.dialPadKey6PressImage = value;
            }
        }

        public BitmapImage DialPadKey7PressImage
        {
            get
            {
                return this.dialPadKey7PressImage;
            }
            set
            {
                this.dialPadKey7PressImage = value;
            }
        }

        public BitmapImage DialPadKey8PressImage
        {
            get
            {
                return this.dialPadKey8PressImage;
            }
            set
            {
                this.dialPadKey8PressImage = value;
            }
        }

        public BitmapImage DialPadKey9PressImage
        {
            get
            {
                return this.dialPadKey9PressImage;
            }
            set
            {
                this.dialPadKey9PressImage = value;
            }
        }

        /// <summary>
        /// Pressed star key, from Bstar_pressed.png.
        /// </summary>
        public BitmapImage DialPadKeyStarPressImage
        {
            get
            {
                return this.dialPadKeyStarPressImage;
            }
            set
            {
                this.dialPadKeyStarPressImage = value;
            }
        }

        /// <summary>
        /// Pressed hash key, from Bsharp_pressed.png.
        /// </summary>
        public BitmapImage DialPadKeySharpPressImage
        {
            get
            {
                return this.dialPadKeySharpPressImage;
            }
            set
            {
                this.dialPadKeySharpPressImage = value;
            }
        }



        /// <summary>
        /// Rollover images add _rollover to the key's file name. Key 0's rollover image is loaded
        /// after key 9's, but the order has no effect because each key has its own file and field.
        /// </summary>
        public BitmapImage DialPadKey0RolloverImage
        {
            get
            {
                return this.dialPadKey0RolloverImage;
            }
            set
            {
                this.dialPadKey0RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey1RolloverImage
        {
            get
            {
                return this.dialPadKey1RolloverImage;
            }
            set
            {
                this.dialPadKey1RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey2RolloverImage
        {
            get
            {
                return this.dialPadKey2RolloverImage;
            }
            set
            {
                this.dialPadKey2RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey3RolloverImage
        {
            get
            {
                return this.dialPadKey3RolloverImage;
            }
            set
            {
                this.dialPadKey3RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey4RolloverImage
        {
            get
            {
                return this.dialPadKey4RolloverImage;
            }
            set
            {
                this.dialPadKey4RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey5RolloverImage
        {
            get
            {
                return this.dialPadKey5RolloverImage;
            }
            set
            {
                this.dialPadKey5RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey6RolloverImage
        {
            get
            {
                return this.dialPadKey6RolloverImage;
            }
            set
            {
                this.dialPadKey6RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey7RolloverImage
        {
            get
            {
                return this.dialPadKey7RolloverImage;
            }
            set
            {
                this.dialPadKey7RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey8RolloverImage
        {
            get
            {
                return this.dialPadKey8RolloverImage;
            }
            set
            {
                this.dialPadKey8RolloverImage = value;
            }
        }

        public BitmapImage DialPadKey9RolloverImage
        {
            get
            {
                return this.dialPadKey9RolloverImage;
            }
            set
            {
                this.dialPadKey9RolloverImage = value;
            }
        }

        /// <summary>
        /// Rollover star key, from Bstar_rollover.png.
        /// </summary>
        public BitmapImage DialPadKeyStarRolloverImage
        {
            get
            {
                return this.dialPadKeyStarRolloverImage;
            }
            set
            {
                this.dialPadKeyStarRolloverImage = value;
            }
        }

        /// <summary>
        /// Rollover hash key, from Bsharp_rollover.png.
        /// </summary>
        public BitmapImage DialPadKeySharpRolloverImage
        {
            get
            {
                return this.dialPadKeySharpRolloverImage;
            }
            set
            {
                this.dialPadKeySharpRolloverImage = value;
            }
        }
        #endregion



        #region MainWindow Images
        /// <summary>
        /// Returns the galdeviaLogoImage field; LoadImages fills it from galdevia.png before any
        /// other main-window image.
        /// </summary>
        public BitmapImage GaldeviaLogImage
        {
            get
            {
                return this.galdeviaLogoImage;
            }
            set
            {
                this.galdeviaLogoImage = value;
            }
        }

        /// <summary>
        /// Loaded from toastAccept.PNG by LoadImages; it is a different object from
        /// ToastAcceptImage even though the file names differ only in case.
        /// </summary>
        public BitmapImage BigPhoneButtonImage
        {
            get
            {
                return this.bigPhoneButtonImage;
            }
            set
            {
                this.bigPhoneButtonImage = value;
            }
        }
        #endregion

        #region System Tray Images
        /// <summary>
        /// Tray phone icon, loaded from SmallPhoneIcon.PNG.
        /// </summary>
        public BitmapImage SmallPhoneButtonImage
        {
            get
            {
                return this.smallPhoneButtonImage;
            }
            set
            {
                this.smallPhoneButtonImage = value;
            }
        }

        /// <summary>
        /// Tray phone icon under the mouse, loaded from SmallPhoneMouseOverIcon.PNG.
        /// </summary>
        public BitmapImage SmallPhoneButtonMouseoverImage
        {
            get
            {
                return this.smallPhoneButtonMouseoverImage;
            }
            set
            {
                this.smallPhoneButtonMouseoverImage = value;
            }
        }
        #endregion

        #region DeskPhone Settings Images
        /// <summary>
        /// Settings button idle image, loaded from settings.png.
        /// </summary>
        public BitmapImage SettingsImage
        {
            get
            {
                return this.settingsImage;
            }
            set
            {
                this.settingsImage = value;
            }
        }

        /// <summary>
        /// Hover state, from settingsMO.png.
        /// </summary>
        public BitmapImage SettingsImageMouseOver
        {
            get
            {
                return this.settingsImageMouseOver;
            }
            set
            {
                this.settingsImageMouseOver = value;
            }
        }

        /// <summary>
        /// Pressed state, from settingsMD.png.
        /// </summary>
        public BitmapImage SettingsImageMouseDown
        {
            get
            {
                return this.settingsImageMouseDown;
            }
            set
            {
                this.settingsImageMouseDown = value;
            }
        }

        /// <summary>
        /// Returns the SEL field, loaded from settingsSEL.png.
        /// </summary>
        public BitmapImage SettingsImageSelected
        {
            get
            {
                return this.settingsImageSEL;
            }
            set
            {
                this.settingsImageSEL = value;
            }
        }

        /// <summary>
        /// Returns the SELMO field, loaded from settingsSELMO.png.
        /// </summary>
        public BitmapImage SettingsImageSelectedMouseOver
        {
            get
            {
                return this.settingsImageSELMO;
            }
            set
            {
                this.settingsImageSELMO = value;
            }
        }

        /// <summary>
        /// Desk phone idle image from deskphone.png; UseTelecommuterImage is loaded from the same
        /// file but is a separate object.
        /// </summary>
        public BitmapImage DeskPhoneImage
        {
            get
            {
                return this.deskPhoneImage;
            }
            set
            {
                this.deskPhoneImage = value;
            }
        }

        /// <summary>
        /// Hover state, from deskphoneMO.png, also the file behind UseTelecommuterImageMouseOver.
        /// </summary>
        public BitmapImage DeskPhoneImageMouseOver
        {
            get
            {
                return this.deskPhoneImageMouseOver;
            }
            set
            {
                this.deskPhoneImageMouseOver = value;
            }
        }

        /// <summary>
        /// Pressed state, from deskphoneMD.png, also the file behind UseTelecommuterImageMouseDown.
        /// </summary>
        public BitmapImage DeskPhoneImageMouseDown
        {
            get
            {
                return this.deskPhoneImageMouseDown;
            }
            set
            {
                this.deskPhoneImageMouseDown = value;
            }
        }

        /// <summary>
        /// Returns the SEL field, loaded from deskphoneSEL.png; the telecommuter set has no
        /// selected image.
        /// </summary>
        public BitmapImage DeskPhoneImageSelected
        {
            get
            {
                return this.deskPhoneImageSEL;
            }
            set
            {
                this.deskPhoneImageSEL = value;
            }
        }

        /// <summary>
        /// Returns the SELMO field, loaded from deskphoneSELMO.png.
        /// </summary>
        public BitmapImage DeskPhoneImageSelectedMouseOver
        {
            get
            {
                return this.deskPhoneImageSELMO;
            }
            set
            {
                this.deskPhoneImageSELMO = value;
            }
        }

        /// <summary>
        /// Use-computer idle image, from useComputer.png.
        /// </summary>
        public BitmapImage UseComputerImage
        {
            get
            {
                return this.useComputerImage;
            }
            set
            {
                this.useComputerImage = value;
            }
        }

        /// <summary>
        /// Hover state, from useComputerMO.png.
        /// </summary>
        public BitmapImage UseComputerImageMouseOver
        {
            get
            {
                return this.useComputerImageMouseOver;
            }
            set
            {
                this.useComputerImageMouseOver = value;
            }
        }

        /// <summary>
        /// Pressed state, from useComputerMD.png.
        /// </summary>
        public BitmapImage UseComputerImageMouseDown
        {
            get
            {
                return this.useComputerImageMouseDown;
            }
            set
            {
                this.useComputerImageMouseDown = value;
            }
        }

        /// <summary>
        /// Loaded from deskphone.png, so it looks the same as DeskPhoneImage;
        /// TeleCommuterPopupImage is set to the same object right after this load.
        /// </summary>
        public BitmapImage UseTelecommuterImage
        {
            get
            {
                return this.useTelecommuterImage;
            }
            set
            {
                this.useTelecommuterImage = value;
            }
        }

        /// <summary>
        /// Loaded from deskphoneMD.png.
        /// </summary>
        public BitmapImage UseTelecommuterImageMouseDown
        {
            get
            {
                return this.useTelecommuterImageMouseDown;
            }
            set
            {
                this.useTelecommuterImageMouseDown = value;
            }
        }

        /// <summary>
        /// Loaded from deskphoneMO.png.
        /// </summary>
        public BitmapImage UseTelecommuterImageMouseOver
        {
            get
            {
                return this.useTelecommuterImageMouseOver;
            }
            set
            {
                this.useTelecommuterImageMouseOver = value;
            }
        }

        /// <summary>
        /// Loaded from useComputerSEL.png.
        /// </summary>
        public BitmapImage UseComputerImageSelected
        {
            get
            {
                return this.useComputerImageSelected;
            }
            set
            {
                this.useComputerImageSelected = value;
            }

        }

        /// <summary>
        /// Loaded from Disconnected.png near the end of LoadImages; there is no plain disconnected
        /// image, only this selected state and a mouse-over state.
        /// </summary>
        public BitmapImage UseDisconnectedImageSelected
        {
            get
            {
                return this.useDisconnectedImageSelected;
            }
            set
            {
                this.useDisconnectedImageSelected = value;
            }

        }

        /// <summary>
        /// Loaded from Connecting.png; it is the last image LoadImages loads, so it stays unset if
        /// any earlier load throws.
        /// </summary>
        public BitmapImage UseConnectingImage
        {
            get
            {
                return this.useConnectingImage;
            }
            set
            {
                this.useConnectingImage = value;
            }

        }

        /// <summary>
        /// Loaded from Disconnected-MO.png.
        /// </summary>
        public BitmapImage UseDisconnectedImageMouseOver
        {
            get
            {
                return this.useDisconnectedImageMouseOver;
            }
            set
            {
                this.useDisconnectedImageMouseOver = value;
            }

        }

        /// <summary>
        /// Loaded from useComputerSELMO.png.
        /// </summary>
        public BitmapImage UseComputerImageSelectedMouseOver
        {
            get
            {
                return this.useComputerImageSelectedMouseOver;
            }
            set
            {
                this.useComputerImageSelectedMouseOver = value;
            }
        }

        #endregion

        #region CallListView Images
        /// <summary>
        /// Loaded from conf.png by LoadImages.
        /// </summary>
        public BitmapImage ContactCardConfImage
        {
            get
            {
                return this.contactCardConfImage;
            }
            set
            {
                this.contactCardConfImage = value;
            }
        }
        #endregion

        #region Active Caller Area - Images
        /// <summary>
        /// Dial pad toggle idle image, from dialpad.png.
        /// </summary>
        public BitmapImage DialPadImage
        {
            get
            {
                return this.dialPadImage;
            }
            set
            {
                this.dialPadImage = value;
            }
        }

        /// <summary>
        /// Hover state, from dialpadMO.png.
        /// </summary>
        public BitmapImage DialPadImageMouseOver
        {
            get
            {
                return this.dialPadImageMouseOver;
            }
            set
            {
                this.dialPadImageMouseOver = value;
            }
        }

        /// <summary>
        /// Pressed state, from dialpadMD.png.
        /// </summary>
        public BitmapImage DialPadImageMouseDown
        {
            get
            {
                return this.dialPadImageMouseDown;
            }
            set
            {
                this.dialPadImageMouseDown = value;
            }
        }

        /// <summary>
        /// Selected state, from dialpadSel.png.
        /// </summary>
        public BitmapImage DialPadImageSelected
        {
            get
            {
                return this.dialPadImageSelected;
            }
            set
            {
                this.dialPadImageSelected = value;
            }
        }

        /// <summary>
        /// Hold idle image, from holdcall1.png.
        /// </summary>
        public BitmapImage HoldCallImage
        {
            get
            {
                return this.holdCallImage;
            }
            set
            {
                this.holdCallImage = value;
            }
        }

        /// <summary>
        /// Hold hover state, from holdcallMO.png.
        /// </summary>
        public BitmapImage HoldCallImageMouseOver
        {
            get
            {
                return this.holdCallImageMouseOver;
            }
            set
            {
                this.holdCallImageMouseOver = value;
            }
        }

        /// <summary>
        /// Hold ON image, from holdcallON.png; the hold set has no pressed image.
        /// </summary>
        public BitmapImage HoldCallImageON
        {
            get
            {
                return this.holdCallImageON;
            }
            set
            {
                this.holdCallImageON = value;
            }
        }

        /// <summary>
        /// Unmute idle image, from Unmute.png.
        /// </summary>
        public BitmapImage UnmuteImage
        {
            get
            {
                return this.unmuteImage;
            }
            set
            {
                this.unmuteImage = value;
            }
        }

        /// <summary>
        /// Mute idle image, from Mute.png; mute has no ON counterpart, unlike unmute.
        /// </summary>
        public BitmapImage MuteImage
        {
            get
            {
                return this.muteImage;
            }
            set
            {
                this.muteImage = value;
            }
        }

        /// <summary>
        /// From UnmuteMO.png.
        /// </summary>
        public BitmapImage UnmuteImageMouseOver
        {
            get
            {
                return this.unmuteImageMouseOver;
            }
            set
            {
                this.unmuteImageMouseOver = value;
            }
        }

        /// <summary>
        /// From UnmuteON.png.
        /// </summary>
        public BitmapImage UnmuteImageON
        {
            get
            {
                return this.unmuteImageON;
            }
            set
            {
                this.unmuteImageON = value;
            }
        }

        /// <summary>
        /// From MuteMO.png.
        /// </summary>
        public BitmapImage MuteImageMouseOver
        {
            get
            {
                return this.muteImageMouseOver;
            }
            set
            {
                this.muteImageMouseOver = value;
            }
        }

        /// <summary>
        /// Conference idle image, from conference.png, with conferenceMO.png and conferenceMD.png
        /// for the other two states.
        /// </summary>
        public BitmapImage ConferenceImage
        {
            get
            {
                return this.conferenceImage;
            }
            set
            {
                this.conferenceImage = value;
            }
        }

        public BitmapImage ConferenceImageMouseOver
        {
            get
            {
                return this.conferenceImageMouseOver;
            }
            set
            {
                this.conferenceImageMouseOver = value;
            }
        }

        public BitmapImage ConferenceImageMouseDown
        {
            get
            {
                return this.conferenceImageMouseDown;
            }
            set
            {
                this.conferenceImageMouseDown = value;
            }
        }

        /// <summary>
        /// From toastAccept.png, loaded in LoadCallControlImages rather than with the main-window
        /// images.
        /// </summary>
        public BitmapImage ToastAcceptImage
        {
            get
            {
                return this.toastAcceptImage;
            }
            set
            {
                this.toastAcceptImage = value;
            }
        }

        /// <summary>
        /// From VerticalBar.png.
        /// </summary>
        public BitmapImage VerticalBarImage
        {
            get
            {
                return this.verticalBarImage;
            }
            set
            {
                this.verticalBarImage = value;
            }
        }

        /// <summary>
        /// Make-call idle image from makecall1.png; its hover and pressed images come from
        /// MakecallMO.png and MakecallMD.png, which start with a capital M.
        /// </summary>
        public BitmapImage MakeCallImage
        {
            get
            {
                return this.makeCallImage;
            }
            set
            {
                this.makeCallImage = value;
            }
        }

        public BitmapImage MakeCallImageMouseOver
        {
            get
            {
                return this.makeCallImageMouseOver;
            }
            set
            {
                this.makeCallImageMouseOver = value;
            }
        }

        public BitmapImage MakeCallImageMouseDown
        {
            get
            {
                return this.makeCallImageMouseDown;
            }
            set
            {
                this.makeCallImageMouseDown = value;
            }
        }

        /// <summary>
        /// Transfer idle image, from transfercall.png.
        /// </summary>
        public BitmapImage TransferCallImage
        {
            get
            {
                return this.transferCallImage;
            }
            set
            {
                this.transferCallImage = value;
            }
        }

        /// <summary>
        /// From extendcall.png; it is loaded between the transfer idle and hover images and has no
        /// other states.
        /// </summary>
        public BitmapImage ExtendCallImage
        {
            get
            {
                return this.extendCallImage;
            }
            set
            {
                this.extendCallImage = value;
            }
        }

        /// <summary>
        /// From transfercallMO.png.
        /// </summary>
        public BitmapImage TransferCallImageMouseOver
        {
            get
            {
                return this.transferCallImageMouseOver;
            }
            set
            {
                this.transferCallImageMouseOver = value;
            }
        }

        /// <summary>
        /// From transfercallMD.png.
        /// </summary>
        public BitmapImage TransferCallImageMouseDown
        {
            get
            {
                return this.transferCallImageMouseDown;
            }
            set
            {
                this.transferCallImageMouseDown = value;
            }
        }

        /// <summary>
        /// From speaker_disabled.png; the only speaker image with an underscore in its file name.
        /// </summary>
        public BitmapImage SpeakDisabledImage
        {
            get
            {
                return this.speakDisabledImage;
            }
            set
            {
                this.speakDisabledImage = value;
            }
        }

        /// <summary>
        /// Speaker-on idle image, from speakeron.png.
        /// </summary>
        public BitmapImage SpeakOnImage
        {
            get
            {
                return this.speakOnImage;
            }
            set
            {
                this.speakOnImage = value;
            }
        }

        /// <summary>
        /// From speakeronMO.png.
        /// </summary>
        public BitmapImage SpeakOnImageMouseOver
        {
            get
            {
                return this.speakOnImageMouseOver;
            }
            set
            {
                this.speakOnImageMouseOver = value;
            }
        }

        /// <summary>
        /// From speakeronMD.png.
        /// </summary>
        public BitmapImage SpeakOnImageMouseDown
        {
            get
            {
                return this.speakOnImageMouseDown;
            }
            set
            {
                this.speakOnImageMouseDown = value;
            }
        }

        /// <summary>
        /// Speaker-muted idle image, from speakermuted.png.
        /// </summary>
        public BitmapImage SpeakMutedImage
        {
            get
            {
                return this.speakMutedImage;
            }
            set
            {
                this.speakMutedImage = value;
            }
        }

        /// <summary>
        /// From speakermutedMO.png.
        /// </summary>
        public BitmapImage SpeakMutedImageMouseOver
        {
            get
            {
                return this.speakMutedImageMouseOver;
            }
            set
            {
                this.speakMutedImageMouseOver = value;
            }
        }

        /// <summary>
        /// From speakermutedMD.png.
        /// </summary>
        public BitmapImage SpeakMutedImageMouseDown
        {
            get
            {
                return this.speakMutedImageMouseDown;
            }
            set
            {
                this.speakMutedImageMouseDown = value;
            }
        }

        /// <summary>
        /// From speakermutedON.png; the speaker-on set has no matching ON image.
        /// </summary>
        public BitmapImage SpeakMutedImageON
        {
            get
            {
                return this.speakMutedImageON;
            }
            set
            {
                this.speakMutedImageON = value;
            }
        }

        /// <summary>
        /// From arrow.png, loaded in LoadCallControlImages.
        /// </summary>
        public BitmapImage ArrowImage
        {
            get
            {
                return this.arrowImage;
            }
            set
            {
                this.arrowImage = value;
            }
        }

        /// <summary>
        /// From Disclosure.png.
        /// </summary>
        public BitmapImage DisclosureImage
        {
            get
            {
                return this.disclosureImage;
            }
            set
            {
                this.disclosureImage = value;
            }
        }

        /// <summary>
        /// From DisclosureSelected.png.
        /// </summary>
        public BitmapImage DisclosureImageSelected
        {
            get
            {
                return this.disclosureImageSelected;
            }
            set
            {
                this.disclosureImageSelected = value;
            }
        }

        /// <summary>
        /// Returns the forwarding field, loaded from forwarding.png by LoadForwardingImages.
        /// </summary>
        public BitmapImage ForwardingImage
        {
            get
            {
                return this.forwarding;
            }
            set
            {
                this.forwarding = value;
            }
        }

        /// <summary>
        /// Returns the forwarding_off field, loaded from forwarding_off.png; it has no hover or
        /// pressed states.
        /// </summary>
        public BitmapImage ForwardingOffImage
        {
            get
            {
                return this.forwarding_off;
            }
            set
            {
                this.forwarding_off = value;
            }
        }

        /// <summary>
        /// From forwardingMO.png.
        /// </summary>
        public BitmapImage ForwardingImageMouseOver
        {
            get
            {
                return this.forwardingImageMouseOver;
            }
            set
            {
                this.forwardingImageMouseOver = value;
            }
        }

        /// <summary>
        /// From forwardingMD.png.
        /// </summary>
        public BitmapImage ForwardingImageMouseDown
        {
            get
            {
                return this.forwardingImageMouseDown;
            }
            set
            {
                this.forwardingImageMouseDown = value;
            }
        }

        /// <summary>
        /// From forwardingSEL.png.
        /// </summary>
        public BitmapImage ForwardingImageSelected
        {
            get
            {
                return this.forwardingImageSelected;
            }
            set
            {
                this.forwardingImageSelected = value;
            }

        }

        /// <summary>
        /// From forwardingSELMO.png.
        /// </summary>
        public BitmapImage ForwardingImageSelectedMouseOver
        {
            get
            {
                return this.forwardingImageSelectedMouseOver;
            }
            set
            {
                this.forwardingImageSelectedMouseOver = value;
            }
        }

        /// <summary>
        /// Returns the forwarding_voicemail field, loaded from forwarding_voicemail.png.
        /// </summary>
        public BitmapImage ForwardingVoiceMailImage
        {
            get
            {
                return this.forwarding_voicemail;
            }
            set
            {
                this.forwarding_voicemail = value;
            }
        }

        /// <summary>
        /// From forwarding_voicemail-MD.png; the voicemail files use a hyphen before the state,
        /// unlike the other forwarding files.
        /// </summary>
        public BitmapImage ForwardingVoiceMailImageMouseDown
        {
            get
            {
                return this.forwardingVoiceMailImageMouseDown;
            }
            set
            {
                this.forwardingVoiceMailImageMouseDown = value;
            }
        }

        /// <summary>
        /// From forwarding_voicemail-MO.png.
        /// </summary>
        public BitmapImage ForwardingVoiceMailImageMouseOver
        {
            get
            {
                return this.forwardingVoiceMailImageMouseOver;
            }
            set
            {
                this.forwardingVoiceMailImageMouseOver = value;
            }
        }

        /// <summary>
        /// From forwarding_voicemail-ON.png.
        /// </summary>
        public BitmapImage ForwardingVoiceMailImageSelected
        {
            get
            {
                return this.forwardingVoiceMailImageSelected;
            }
            set
            {
                this.forwardingVoiceMailImageSelected = value;
            }
        }

        /// <summary>
        /// Loaded from forwarding_voicemail-ONMD.png by LoadForwardingImages.
        /// </summary>
        public BitmapImage ForwardingVoiceMailImageSelectedMouseOver
        {
            get
            {
                return this.forwardingVoiceMailImageSelectedMouseOver;
            }
            set
            {
                this.forwardingVoiceMailImageSelectedMouseOver = value;
            }
        }

        /// <summary>
        /// Loaded from VideoWarning.png by LoadCallControlImages; it is a separate object from
        /// VideoWarningImage.
        /// </summary>
        public BitmapImage DisclaimerImage
        {
            get
            {
                return this.disclaimerImage;
            }
            set
            {
                this.disclaimerImage = value;
            }

        }

        /// <summary>
        /// From Cancel.png, loaded with the forwarding images.
        /// </summary>
        public BitmapImage CancelBImage
        {
            get
            {
                return this.cancelBImage;
            }
            set
            {
                this.cancelBImage = value;
            }

        }

        /// <summary>
        /// From CancelMO.png.
        /// </summary>
        public BitmapImage CancelBMOImage
        {
            get
            {
                return this.cancelBMOImage;
            }
            set
            {
                this.cancelBMOImage = value;
            }

        }

        /// <summary>
        /// From CancelMD.png.
        /// </summary>
        public BitmapImage CancelBMDImage
        {
            get
            {
                return this.cancelBMDImage;
            }
            set
            {
                this.cancelBMDImage = value;
            }

        }

        /// <summary>
        /// From videoNoCamera.PNG, the first image LoadVideoImages loads.
        /// </summary>
        public BitmapImage NoCameraImage
        {
            get
            {
                return this.noCameraImage;
            }
            set
            {
                this.noCameraImage = value;
            }
        }

        /// <summary>
        /// Video active idle image, from videoActive.PNG.
        /// </summary>
        public BitmapImage VideoActiveImage
        {
            get
            {
                return this.videoActiveImage;
            }
            set
            {
                this.videoActiveImage = value;
            }
        }

        /// <summary>
        /// From videoActiveMO.PNG.
        /// </summary>
        public BitmapImage VideoActiveImageMouseOver
        {
            get
            {
                return this.videoActiveImageMouseOver;
            }
            set
            {
                this.videoActiveImageMouseOver = value;
            }
        }

        /// <summary>
        /// From videoActiveMD.PNG.
        /// </summary>
        public BitmapImage VideoActiveImageMouseDown
        {
            get
            {
                return this.videoActiveImageMouseDown;
            }
            set
            {
                this.videoActiveImageMouseDown = value;
            }
        }

        /// <summary>
        /// Loaded from videoPending.PNG.
        /// </summary>
        public BitmapImage VideoInactiveImage
        {
            get
            {
                return this.videoInactiveImage;
            }
            set
            {
                this.videoInactiveImage = value;
            }
        }

        /// <summary>
        /// Video mute idle image, loaded from videoPause.PNG.
        /// </summary>
        public BitmapImage VideoMuteImage
        {
            get
            {
                return this.videoMuteImage;
            }
            set
            {
                this.videoMuteImage = value;
            }
        }

        /// <summary>
        /// From videoPauseMO.PNG.
        /// </summary>
        public BitmapImage VideoMuteImageMouseOver
        {
            get
            {
                return this.videoMuteImageMouseOver;
            }
            set
            {
                this.videoMuteImageMouseOver = value;
            }
        }

        /// <summary>
        /// From videoPauseMD.PNG.
        /// </summary>
        public BitmapImage VideoMuteImageMouseDown
        {
            get
            {
                return this.videoMuteImageMouseDown;
            }
            set
            {
                this.videoMuteImageMouseDown = value;
            }
        }

        /// <summary>
        /// From videoPauseON.PNG.
        /// </summary>
        public BitmapImage VideoMuteImageON
        {
            get
            {
                return this.videoMuteImageON;
            }
            set
            {
                this.videoMuteImageON = value;
            }
        }

        /// <summary>
        /// Video close idle image, from videoClose.png.
        /// </summary>
        public BitmapImage VideoCloseImage
        {
            get
            {
                return this.videoCloseImage;
            }
            set
            {
                this.videoCloseImage = value;
            }
        }

        /// <summary>
        /// From videoCloseMO.png.
        /// </summary>
        public BitmapImage VideoCloseImageMouseOver
        {
            get
            {
                return this.videoCloseImageMouseOver;
            }
            set
            {
                this.videoCloseImageMouseOver = value;
            }
        }

        /// <summary>
        /// From videoCloseMD.png.
        /// </summary>
        public BitmapImage VideoCloseImageMouseDown
        {
            get
            {
                return this.videoCloseImageMouseDown;
            }
            set
            {
                this.videoCloseImageMouseDown = value;
            }
        }

        /// <summary>
        /// From videoPaused.png, a different file from the videoPause set behind the video mute
        /// button.
        /// </summary>
        public BitmapImage VideoPausedImage
        {
            get
            {
                return this.videoPausedImage;
            }
            set
            {
                this.videoPausedImage = value;
            }
        }

        /// <summary>
        /// From chevron.png.
        /// </summary>
        public BitmapImage ChevronImage
        {
            get
            {
                return this.chevronImage;
            }
            set
            {
                this.chevronImage = value;
            }
        }

        /// <summary>
        /// From chevronAlt.png; the alt chevron has no hover or pressed image.
        /// </summary>
        public BitmapImage ChevronAltImage
        {
            get
            {
                return this.chevronAltImage;
            }
            set
            {
                this.chevronAltImage = value;
            }
        }

        /// <summary>
        /// From chevronAltBlack.png.
        /// </summary>
        public BitmapImage ChevronAltBlackImage
        {
            get
            {
                return this.chevronAltBlackImage;
            }
            set
            {
                this.chevronAltBlackImage = value;
            }
        }

        /// <summary>
        /// From chevronMO.png.
        /// </summary>
        public BitmapImage ChevronImageMouseOver
        {
            get
            {
                return this.chevronImageMouseOver;
            }
            set
            {
                this.chevronImageMouseOver = value;
            }
        }

        /// <summary>
        /// From chevronMD.png.
        /// </summary>
        public BitmapImage ChevronImageMouseDown
        {
            get
            {
                return this.chevronImageMouseDown;
            }
            set
            {
                this.chevronImageMouseDown = value;
            }
        }

        /// <summary>
        /// From chevronGreen.png.
        /// </summary>
        public BitmapImage ChevronGreenImage
        {
            get
            {
                return this.chevronGreenImage;
            }
            set
            {
                this.chevronGreenImage = value;
            }
        }

        /// <summary>
        /// From chevronGreenMO.png.
        /// </summary>
        public BitmapImage ChevronGreenImageMouseOver
        {
            get
            {
                return this.chevronGreenImageMouseOver;
            }
            set
            {
                this.chevronGreenImageMouseOver = value;
            }
        }

        /// <summary>
        /// From chevronGreenMD.png.
        /// </summary>
        public BitmapImage ChevronGreenImageMouseDown
        {
            get
            {
                return this.chevronGreenImageMouseDown;
            }
            set
            {
                this.chevronGreenImageMouseDown = value;
            }
        }

        /// <summary>
        /// From VideoWarning.PNG, loaded in LoadVideoImages.
        /// </summary>
        public BitmapImage VideoWarningImage
        {
            get
            {
                return videoWarningImage;
            }
            set
            {
                this.videoWarningImage = value;
            }
        }

        /// <summary>
        /// From VideoInfo.PNG.
        /// </summary>
        public BitmapImage VideoInformationImage
        {
            get
            {
                return videoInformationImage;
            }
            set
            {
                this.videoInformationImage = value;
            }
        }

        /// <summary>
        /// Loaded from MakeVideoCall-Idle.png.
        /// </summary>
        public BitmapImage EscalateToVideoImage
        {
            get
            {
                return this.escalateToVideoImage;
            }
            set
            {
                this.escalateToVideoImage = value;
            }
        }

        /// <summary>
        /// From MakeVideoCall-MO.png.
        /// </summary>
        public BitmapImage EscalateToVideoImageMouseOver
        {
            get
            {
                return this.escalateToVideoImageMouseOver;
            }
            set
            {
                this.escalateToVideoImageMouseOver = value;
            }
        }

        /// <summary>
        /// From MakeVideoCall-MD.png.
        /// </summary>
        public BitmapImage EscalateToVideoImageMouseDown
        {
            get
            {
                return this.escalateToVideoImageMouseDown;
            }
            set
            {
                this.escalateToVideoImageMouseDown = value;
            }
        }

        /// <summary>
        /// Loaded from VideoMaybe-Idle.png.
        /// </summary>
        public BitmapImage VideoMaybeImage
        {
            get
            {
                return this.videoMaybeImage;
            }
            set
            {
                this.videoMaybeImage = value;
            }
        }

        /// <summary>
        /// From VideoMaybe-MO.png.
        /// </summary>
        public BitmapImage VideoMaybeImageMouseOver
        {
            get
            {
                return this.videoMaybeImageMouseOver;
            }
            set
            {
                this.videoMaybeImageMouseOver = value;
            }
        }

        /// <summary>
        /// From VideoMaybe-MD.png.
        /// </summary>
        public BitmapImage VideoMaybeImageMouseDown
        {
            get
            {
                return this.videoMaybeImageMouseDown;
            }
            set
            {
                this.videoMaybeImageMouseDown = value;
            }
        }

        /// <summary>
        /// From ASeparator.png, loaded in LoadGeneralImages.
        /// </summary>
        public BitmapImage ASeparator
        {
            get
            {
                return aSeparator;
            }
            set
            {
                this.aSeparator = value;
            }
        }
        #endregion

        #region Phone Images
        /// <summary>
        /// From home.png, loaded by LoadPhoneTypeImages.
        /// </summary>
        public BitmapImage HomeImage
        {
            get
            {
                return homeImage;
            }
            set
            {
                this.homeImage = value;
            }
        }

        /// <summary>
        /// From work.png.
        /// </summary>
        public BitmapImage WorkImage
        {
            get
            {
                return workImage;
            }
            set
            {
                this.workImage = value;
            }
        }

        /// <summary>
        /// From mobile.png.
        /// </summary>
        public BitmapImage MobileImage
        {
            get
            {
                return mobileImage;
            }
            set
            {
                this.mobileImage = value;
            }
        }

        /// <summary>
        /// From other.png, for numbers that are not home, work or mobile.
        /// </summary>
        public BitmapImage OtherImage
        {
            get
            {
                return otherImage;
            }
            set
            {
                this.otherImage = value;
            }
        }

        /// <summary>
        /// Stub: always returns null, and assignments are discarded.
        /// </summary>
        public BitmapImage VideoImage { get { return null; } set { } }
        /// <summary>
        /// Stub: always returns null, and assignments are discarded.
        /// </summary>
        public BitmapImage RetrieveCallImage { get { return null; } set { } }

        #endregion

        #region IManageable Members

        /// <summary>
        /// Reports success without doing anything; image loading is tied to Initialize, not to this
        /// call.
        /// </summary>
        public bool Enable()
        {
            return true;
        }

        /// <summary>
        /// Reports success without releasing or clearing any image; the loaded bitmaps stay
        /// referenced by the fields.
        /// </summary>
        public bool Disable()
        {
            return true;
        }
        #endregion IManageable Members

        #region Helper Functions
        /// <summary>
        /// The helpers do not read each other's results, so their order only decides which images
        /// are already set if a load throws partway. The inline loads that follow must come after
        /// nothing in particular, except that TeleCommuterPopupImage must be set after
        /// UseTelecommuterImage.
        /// </summary>
        private void LoadImages()
        {
            // Dial pad keys first: close button, then normal, pressed and rollover images.
            LoadDialPadKeyImages();
            LoadCallControlImages();
            LoadVideoImages();
            LoadForwardingImages();
            LoadGeneralImages();
            LoadPhoneTypeImages();
            // Last helper; after it, LoadImages loads the main-window, contact card, dial pad,
            // tray and connection-state images itself.
            LoadMessageWaitingIndicatorImages();

            //MainWindow
            GaldeviaLogImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/galdevia.png", UriKind.Relative));
            // Each call builds its URI from the current IconAssembly; for an assembly named
            // MyIcons this one is /MyIcons;component/icons/settings.png.
            SettingsImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/settings.png", UriKind.Relative));
            SettingsImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/settingsMD.png", UriKind.Relative));
            SettingsImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/settingsMO.png", UriKind.Relative));
            SettingsImageSelected = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/settingsSEL.png", UriKind.Relative));
            SettingsImageSelectedMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/settingsSELMO.png", UriKind.Relative));
            // The five desk phone states, in the order idle, hover, pressed, selected, selected
            // hover.
            DeskPhoneImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphone.png", UriKind.Relative));
            DeskPhoneImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneMO.png", UriKind.Relative));
            DeskPhoneImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneMD.png", UriKind.Relative));
            DeskPhoneImageSelected = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneSEL.png", UriKind.Relative));
            DeskPhoneImageSelectedMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneSELMO.png", UriKind.Relative));
            // The five use-computer states, loaded from the useComputer files.
            UseComputerImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputer.png", UriKind.Relative));
            UseComputerImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputerMO.png", UriKind.Relative));
            UseComputerImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputerMD.png", UriKind.Relative));
            UseComputerImageSelected = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputerSEL.png", UriKind.Relative));
            UseComputerImageSelectedMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/useComputerSELMO.png", UriKind.Relative));
            // Telecommuter reuses deskphone.png, but as a new BitmapImage, not the DeskPhoneImage
            // object.
            UseTelecommuterImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphone.png", UriKind.Relative));
            // Reads the field just set by the line above, so TeleCommuterPopupImage and
            // UseTelecommuterImage share one object; moving this line above the load would copy
            // null on the first Initialize.
            TeleCommuterPopupImage = useTelecommuterImage;
            // Hover and pressed telecommuter images also reuse the desk phone files.
            UseTelecommuterImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneMO.png", UriKind.Relative));
            UseTelecommuterImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/deskphoneMD.png", UriKind.Relative));

            //Contact Card
            ContactCardConfImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/conf.png", UriKind.Relative));

            //ActiveCallArea
            DialPadImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/dialpad.png", UriKind.Relative));
            // Dial pad toggle hover, pressed and selected states follow the idle image.
            DialPadImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/dialpadMO.png", UriKind.Relative));
            DialPadImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/dialpadMD.png", UriKind.Relative));
            DialPadImageSelected = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/dialpadSel.png", UriKind.Relative));

            // Uses toastAccept.PNG; ToastAcceptImage is loaded from toastAccept.png in
            // LoadCallControlImages, giving two separate objects.
            BigPhoneButtonImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/toastAccept.PNG", UriKind.Relative));

            //System Tray
            SmallPhoneButtonImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/SmallPhoneIcon.PNG", UriKind.Relative));
            // Tray mouse-over icon, from SmallPhoneMouseOverIcon.PNG.
            SmallPhoneButtonMouseoverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/SmallPhoneMouseOverIcon.PNG", UriKind.Relative));


            // Disconnected images are loaded only in selected and mouse-over forms.
            UseDisconnectedImageSelected = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Disconnected.png", UriKind.Relative));
            UseDisconnectedImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Disconnected-MO.png", UriKind.Relative));

            // Connecting image, the final load of Initialize.
            UseConnectingImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Connecting.png", UriKind.Relative));
        }

        /// <summary>
        /// Loads the call control set in pairs or triples per button; if one file fails to load,
        /// the remaining call control images and all later loaders are skipped.
        /// </summary>
        private void LoadCallControlImages()
        {
            // End call idle comes from endcall2.png while its states come from endcallMO.png and
            // endcallMD.png.
            EndCallImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/endcall2.png", UriKind.Relative));
            EndCallImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/endcallMO.png", UriKind.Relative));
            EndCallImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/endcallMD.png", UriKind.Relative));

            // Hold button: idle, hover, and an ON image in place of a pressed image.
            HoldCallImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/holdcall1.png", UriKind.Relative));
            HoldCallImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/holdcallMO.png", UriKind.Relative));
            HoldCallImageON = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/holdcallON.png", UriKind.Relative));

            // Unmute has three images, including ON.
            UnmuteImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Unmute.png", UriKind.Relative));
            UnmuteImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/UnmuteMO.png", UriKind.Relative));
            UnmuteImageON = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/UnmuteON.png", UriKind.Relative));

            // Mute has only idle and hover images.
            MuteImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Mute.png", UriKind.Relative));
            MuteImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/MuteMO.png", UriKind.Relative));

            // Conference button in three states.
            ConferenceImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/conference.png", UriKind.Relative));
            ConferenceImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/conferenceMO.png", UriKind.Relative));
            ConferenceImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/conferenceMD.png", UriKind.Relative));

            // Accept image, separate from BigPhoneButtonImage.
            ToastAcceptImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/toastAccept.png", UriKind.Relative));
            VerticalBarImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/VerticalBar.png", UriKind.Relative));

            // Make-call idle from makecall1.png, states from the capitalised Makecall files.
            MakeCallImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/makecall1.png", UriKind.Relative));
            MakeCallImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakecallMO.png", UriKind.Relative));
            MakeCallImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakecallMD.png", UriKind.Relative));

            // Transfer idle, then the single extend image, then transfer hover and pressed.
            TransferCallImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/transfercall.png", UriKind.Relative));
            ExtendCallImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/extendcall.png", UriKind.Relative));
            TransferCallImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/transfercallMO.png", UriKind.Relative));
            TransferCallImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/transfercallMD.png", UriKind.Relative));

            // Disabled speaker image, with no states.
            SpeakDisabledImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/speaker_disabled.png", UriKind.Relative));

            // Speaker-on idle, hover and pressed.
            SpeakOnImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakeron.png", UriKind.Relative));
            SpeakOnImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakeronMO.png", UriKind.Relative));
            SpeakOnImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakeronMD.png", UriKind.Relative));

            // Speaker-muted idle, hover, pressed and ON.
            SpeakMutedImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakermuted.png", UriKind.Relative));
            SpeakMutedImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakermutedMO.png", UriKind.Relative));
            SpeakMutedImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakermutedMD.png", UriKind.Relative));
            SpeakMutedImageON = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/speakermutedON.png", UriKind.Relative));

            // Arrow image loaded with the call controls.
            ArrowImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/arrow.png", UriKind.Relative));

            // Disclosure normal and selected.
            DisclosureImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Disclosure.png", UriKind.Relative));
            DisclosureImageSelected = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/DisclosureSelected.png", UriKind.Relative));
            // Disclaimer loaded from VideoWarning.png; LoadVideoImages later loads
            // VideoWarning.PNG into VideoWarningImage as a separate object.
            DisclaimerImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoWarning.png", UriKind.Relative));

        }

        /// <summary>
        /// Loads the theme, separator and chevron images.
        /// </summary>
        private void LoadGeneralImages()
        {
            // Default theme image from alttheme.png, lite theme image from classictheme.png.
            GaldeviaDefaultThemeImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/alttheme.png", UriKind.Relative));
            GaldeviaLiteThemeImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/classictheme.png", UriKind.Relative));
            ASeparator = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/ASeparator.png", UriKind.Relative));
            // Plain chevron idle, hover and pressed.
            ChevronImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevron.png", UriKind.Relative));
            ChevronImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronMO.png", UriKind.Relative));
            ChevronImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronMD.png", UriKind.Relative));
            // Alt chevrons have two single images, one of them black.
            ChevronAltImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronAlt.png", UriKind.Relative));
            ChevronAltBlackImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronAltBlack.png", UriKind.Relative));
            // Green chevron idle, hover and pressed.
            ChevronGreenImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronGreen.png", UriKind.Relative));
            ChevronGreenImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronGreenMO.png", UriKind.Relative));
            ChevronGreenImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/chevronGreenMD.png", UriKind.Relative));
        }

        /// <summary>
        /// Loads the forwarding, voicemail forwarding and cancel images.
        /// </summary>
        private void LoadForwardingImages()
        {
            // Forwarding idle, hover, pressed and selected.
            ForwardingImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding.png", UriKind.Relative));
            ForwardingImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwardingMO.png", UriKind.Relative));
            ForwardingImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwardingMD.png", UriKind.Relative));
            ForwardingImageSelected = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwardingSEL.png", UriKind.Relative));

            // Selected with mouse over, from forwardingSELMO.png.
            ForwardingImageSelectedMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwardingSELMO.png", UriKind.Relative));

            // Forwarding off, a single image.
            ForwardingOffImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_off.png", UriKind.Relative));

            // Voicemail forwarding uses hyphenated state suffixes: -MD, -MO, -ON and -ONMD.
            ForwardingVoiceMailImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail.png", UriKind.Relative));
            ForwardingVoiceMailImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-MD.png", UriKind.Relative));
            ForwardingVoiceMailImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-MO.png", UriKind.Relative));
            ForwardingVoiceMailImageSelected = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-ON.png", UriKind.Relative));
            // The selected-mouse-over voicemail image is loaded from the -ONMD file.
            ForwardingVoiceMailImageSelectedMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/forwarding_voicemail-ONMD.png", UriKind.Relative));

            // Cancel images are loaded here with the forwarding set, in idle, hover and pressed
            // order.
            CancelBImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Cancel.png", UriKind.Relative));
            CancelBMOImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/CancelMO.png", UriKind.Relative));
            CancelBMDImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/CancelMD.png", UriKind.Relative));
        }

        /// <summary>
        /// Loads the video area images; most of these files end in .PNG, while the close, paused,
        /// escalate and maybe files end in .png.
        /// </summary>
        private void LoadVideoImages()
        {
            // No-camera image first.
            NoCameraImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoNoCamera.PNG", UriKind.Relative));
            VideoActiveImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoActive.PNG", UriKind.Relative));
            VideoActiveImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoActiveMO.PNG", UriKind.Relative));
            VideoActiveImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoActiveMD.PNG", UriKind.Relative));
            // Inactive video image comes from videoPending.PNG.
            VideoInactiveImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPending.PNG", UriKind.Relative));
            // Video mute states come from the videoPause files, including an ON image.
            VideoMuteImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPause.PNG", UriKind.Relative));
            VideoMuteImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPauseMO.PNG", UriKind.Relative));
            VideoMuteImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPauseMD.PNG", UriKind.Relative));
            VideoMuteImageON = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPauseON.PNG", UriKind.Relative));
            VideoCloseImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoClose.png", UriKind.Relative));
            VideoCloseImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoCloseMO.png", UriKind.Relative));
            VideoCloseImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoCloseMD.png", UriKind.Relative));
            VideoPausedImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/videoPaused.png", UriKind.Relative));
            // Warning and information images for video messages.
            VideoWarningImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoWarning.PNG", UriKind.Relative));
            VideoInformationImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoInfo.PNG", UriKind.Relative));
            // Escalate-to-video states from the MakeVideoCall files.
            EscalateToVideoImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakeVideoCall-Idle.png", UriKind.Relative));
            EscalateToVideoImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakeVideoCall-MO.png", UriKind.Relative));
            EscalateToVideoImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/MakeVideoCall-MD.png", UriKind.Relative));
            // Video maybe states from the VideoMaybe files.
            VideoMaybeImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoMaybe-Idle.png", UriKind.Relative));
            VideoMaybeImageMouseOver = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoMaybe-MO.png", UriKind.Relative));
            VideoMaybeImageMouseDown = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/VideoMaybe-MD.png", UriKind.Relative));

        }

        /// <summary>
        /// Loads the dial pad close image and the normal, pressed and rollover images of all twelve
        /// keys, 37 images in all.
        /// </summary>
        private void LoadDialPadKeyImages()
        {
            // Close button loaded before the key images.
            DialPadKeyCloseImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/CloseDialPad.png", UriKind.Relative));
            // Key images
            DialPadKey0Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B0.png", UriKind.Relative));
            // Keys 1 to 9 follow key 0 in file order B1.png to B9.png.
            DialPadKey1Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B1.png", UriKind.Relative));
            DialPadKey2Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B2.png", UriKind.Relative));
            DialPadKey3Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B3.png", UriKind.Relative));
            DialPadKey4Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B4.png", UriKind.Relative));
            DialPadKey5Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B5.png", UriKind.Relative));
            DialPadKey6Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B6.png", UriKind.Relative));
            DialPadKey7Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B7.png", UriKind.Relative));
            DialPadKey8Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B8.png", UriKind.Relative));
            DialPadKey9Image = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B9.png", UriKind.Relative));
            DialPadKeyStarImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bstar.png", UriKind.Relative));
            DialPadKeySharpImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bsharp.png", UriKind.Relative));

            // Key Pressed images
            DialPadKey0PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B0_pressed.png", UriKind.Relative));
            // Pressed images for keys 1 to 9 follow key 0.
            DialPadKey1PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B1_pressed.png", UriKind.Relative));
            DialPadKey2PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B2_pressed.png", UriKind.Relative));
            DialPadKey3PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B3_pressed.png", UriKind.Relative));
            DialPadKey4PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B4_pressed.png", UriKind.Relative));
            DialPadKey5PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B5_pressed.png", UriKind.Relative));
            DialPadKey6PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B6_pressed.png", UriKind.Relative));
            DialPadKey7PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B7_pressed.png", UriKind.Relative));
            DialPadKey8PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B8_pressed.png", UriKind.Relative));
            DialPadKey9PressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B9_pressed.png", UriKind.Relative));
            DialPadKeyStarPressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bstar_pressed.png", UriKind.Relative));
            DialPadKeySharpPressImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bsharp_pressed.png", UriKind.Relative));

            // Rollover images
            DialPadKey1RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B1_rollover.png", UriKind.Relative));
            // Rollover loading starts at key 2 here after key 1, with key 0 placed after key 9.
            DialPadKey2RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B2_rollover.png", UriKind.Relative));
            DialPadKey3RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B3_rollover.png", UriKind.Relative));
            DialPadKey4RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B4_rollover.png", UriKind.Relative));
            DialPadKey5RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B5_rollover.png", UriKind.Relative));
            DialPadKey6RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B6_rollover.png", UriKind.Relative));
            DialPadKey7RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B7_rollover.png", UriKind.Relative));
            DialPadKey8RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B8_rollover.png", UriKind.Relative));
            DialPadKey9RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B9_rollover.png", UriKind.Relative));
            // Key 0 rollover image, loaded after key 9's.
            DialPadKey0RolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/B0_rollover.png", UriKind.Relative));
            // Star and hash rollover images finish the dial pad set.
            DialPadKeyStarRolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bstar_rollover.png", UriKind.Relative));
            DialPadKeySharpRolloverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/Bsharp_rollover.png", UriKind.Relative));
        }

        /// <summary>
        /// Loads one image for each of the four phone number types.
        /// </summary>
        private void LoadPhoneTypeImages()
        {
            //phone type images
            HomeImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/home.png", UriKind.Relative));
            // Work, mobile and other follow home.
            WorkImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/work.png", UriKind.Relative));
            MobileImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/mobile.png", UriKind.Relative));
            OtherImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/other.png", UriKind.Relative));

        }

        /// <summary>
        /// Loads the three states of each message-waiting indicator.
        /// </summary>
        private void LoadMessageWaitingIndicatorImages()
        {
            NoMessageWaitingIdleImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/NoMessageWaitingIdle.png", UriKind.Relative));
            NoMessageWaitingMouseOverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/NoMessageWaitingMouseOver.png", UriKind.Relative));
            NoMessageWaitingMouseDownImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/NoMessageWaitingMouseDown.png", UriKind.Relative));

            // Message-waiting states, with file names matching the property names.
            MessageWaitingIdleImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/MessageWaitingIdle.png", UriKind.Relative));
            MessageWaitingMouseOverImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/MessageWaitingMouseOver.png", UriKind.Relative));
            MessageWaitingMouseDownImage = CreateTargetBitmapImage(new Uri(@"/" + myConfigurationDataManager.IconAssembly + ";component/icons/MessageWaitingMouseDown.png", UriKind.Relative));
        }

        /// <summary>
        /// Returns a new BitmapImage for each call, so two properties loaded from the same file
        /// still hold different objects. There is no error handling: any exception raised while the
        /// image is set up reaches the caller and stops the rest of Initialize.
        /// </summary>
        private BitmapImage CreateTargetBitmapImage(Uri sURI)
        {
            // A fresh object per call; nothing here reuses or caches earlier bitmaps.
            BitmapImage bitmap = new BitmapImage();

            // The cache option is set before EndInit, because BitmapImage settings are fixed once
            // initialisation ends.
            bitmap.CacheOption = BitmapCacheOption.Default;
            // BeginInit and EndInit bracket the source so the image is created from the URI in one
            // step, with all settings in place.
            bitmap.BeginInit();
            // A relative URI such as /MyIcons;component/icons/B0.png names a resource file inside
            // the assembly called MyIcons, in the WPF pack URI format.
            bitmap.UriSource = sURI;
            bitmap.EndInit();

            // The bitmap is returned to the caller, which stores it through a property setter.
            return bitmap;
        }

        #endregion Helper Functions
    }
}
