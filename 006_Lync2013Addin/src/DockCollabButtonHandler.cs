/*
 * Builds and drives the collaboration dock button and its panel: Init sizes the button, creates
 * the panel, labels it from the language manager, fills the bridge list and wires the clipboard
 * button and the access-number list. Choosing a bridge refills the access numbers and copies that
 * bridge's codes and URLs into static properties, and choosing an access number updates the stored
 * number. The clipboard button joins these stored values into one text. The selected values live
 * in static fields, so every instance shares them and they hold whatever was last chosen. CleanUp
 * detaches the handlers that Init and BuildBridgeNameBox attached and drops the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using Framework;
using System.Windows;

namespace Lync2013Addin
{
    public class DockCollabButtonHandler : CCBButtonHandler
    {
        private CollabControlHandler collabControlHandler;
        /// <summary>
        /// Panel returned by ControlWidget; it is created in Init and set to null in CleanUp.
        /// </summary>
        public CollabPanel collabPanel;
        /// <summary>
        /// Static backing fields for the Selected* properties; being static, they are shared across
        /// instances and keep their values after CleanUp.
        /// </summary>
        private static string selectedBridge;
        private static string selectedBridgeNumber;
        private static string selectedHostURL;
        private static string selectedParticipantURL;
        private static string selectedParticipantPasscode;
        private static string selectedHostPassCode;

        /// <summary>
        /// MyCCBar is taken from the control handler first, then Init runs here, so a new handler
        /// has its panel built once constructed.
        /// </summary>
        public DockCollabButtonHandler(IBootstrapper bootstrapper, CollabControlHandler pc)
            : base(bootstrapper)
        {
            collabControlHandler = pc;
            this.MyCCBar = collabControlHandler.CCBar;
            this.Init();
        }

        public override void Init()
        {
            base.Init();
            MyButton.Width = 45;
            MyButton.Height = 45;
            MyButton.Margin = new Thickness(15, 5, 0, 0);
            MyButton.Content = myImageStore.CCBCollabGlow;
            collabPanel = new CollabPanel();
            // Clicks copy the currently stored bridge details to the clipboard.
            collabPanel.clipButton.Click += new RoutedEventHandler(clipButton_Click);
            collabPanel.SelectConferenceLabel.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_SelectedConference");
            collabPanel.AccessNumber.Text = MyBootStrapper.LanguageManager.GetDisplayText("String_AccessNumber");
            // Runs before the access-number handler is attached below, so the access-number
            // selection made while building does not pass through
            // AccessNumberBox_SelectionChanged.
            BuildBridgeNameBox();
           
            Image clipImg = new Image();
            clipImg.Source = myImageStore.CCBClipboardImage;
            clipImg.Stretch = Stretch.Fill;
            collabPanel.clipButton.Content = clipImg;
            ToolTip clipTip = new ToolTip();
            clipTip.Content = MyBootStrapper.LanguageManager.GetDisplayText("String_WebCollabClipboardToolTip");
            collabPanel.clipButton.ToolTip = clipTip;
            // Attached after BuildBridgeNameBox, so the SelectedBridgeNumber set there from the
            // default bridge survives the initial fill; only later selections overwrite it.
            collabPanel.AccessNumberBox.SelectionChanged += new SelectionChangedEventHandler(AccessNumberBox_SelectionChanged);

        }

        public override void CleanUp()
        {
            collabPanel.clipButton.Content = null;
            // Removing a newly created delegate works because delegates compare equal by target
            // and method.
            collabPanel.AccessNumberBox.SelectionChanged -= new SelectionChangedEventHandler(AccessNumberBox_SelectionChanged);
            // Same condition under which BuildBridgeNameBox attached the bridge handler, so it is
            // detached only when it was attached.
            if (MyBootStrapper.ConfigurationDataManager.ConferenceBridges != null && MyBootStrapper.ConfigurationDataManager.ConferenceBridges.Count > 0)
            {
                collabPanel.BridgeNameBox.SelectionChanged -= new SelectionChangedEventHandler(BridgeNameBox_SelectionChanged);
            }

            // After this, ControlWidget returns null; the static Selected* values are kept.
            this.collabPanel = null;
            collabControlHandler = null;


            base.CleanUp();
        }

        /// <summary>
        /// Will update the SelectedBridgeNumber.  Accepts the bridge name if the dial in string contains a description separated by a '|'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AccessNumberBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (((sender as ComboBox).SelectedValue) != null)
                {
                    ComboBox cbox = (ComboBox)sender;
                    // Entries may read "number | description"; only the text before the first '|'
                    // is stored. Example: in "1234 | Main" the '|' is at index 5, so
                    // SelectedBridgeNumber becomes "1234 " with the trailing space kept, while
                    // "1234" with no '|' is stored whole.
                    int findBridgeNameDelimiter = cbox.SelectedValue.ToString().IndexOf('|');
                    if (findBridgeNameDelimiter != -1)
                    {
                        SelectedBridgeNumber = cbox.SelectedValue.ToString().Substring(0, findBridgeNameDelimiter);
                    }
                    else
                    {
                        SelectedBridgeNumber = cbox.SelectedValue.ToString();
                    }
                }
            }
            catch(NullReferenceException ex)
            {
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose,
                                                  "AccessNumberBox_SelectionChanged :" + ex.Message);
            }
        }

        void clipButton_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.Clear();
            // Format is "Bridge:Number, ParticipantCode", then a newline and the participant URL;
            // the host code and host URL are not included, and null values become empty text in
            // the concatenation.
            String clipText = SelectedBridge + ":" + SelectedBridgeNumber + ", " + SelectedParticipantPasscode + Environment.NewLine + SelectedParticipantURL;
            Clipboard.SetText(clipText);
        }

        /// <summary>
        /// Reads conference data and lists each bridge's description. For the bridge whose
        /// description matches the default bridge, it stores that bridge's details and remembers
        /// its index. With no bridges, the box is left untouched and no handler is attached.
        /// </summary>
        public void BuildBridgeNameBox()
        {
            MyBootStrapper.ConfigurationDataManager.ReadConferenceData();
            List<ConferenceBridge> test = MyBootStrapper.ConfigurationDataManager.ConferenceBridges;
            ConferenceBridge selectedBridge = MyBootStrapper.ConfigurationDataManager.DefaultConferenceBridge;
            int selectIndex = 0;
            if (test != null && test.Count > 0)
            {
                collabPanel.BridgeNameBox.Items.Clear();
                foreach (ConferenceBridge cb in test)
                {
                    int didx = collabPanel.BridgeNameBox.Items.Add(cb.Description);
                    if (cb.Description == selectedBridge.Description)
                    {
                        selectIndex = didx;
                        SelectedBridge = cb.Description;
                        // The number comes from the default bridge's first access number, so the
                        // default bridge must have at least one.
                        SelectedBridgeNumber = selectedBridge.AccessNumbers[0].Number;
                        SelectedHostURL = cb.HostWebCollaborationUrl;
                        SelectedParticipantURL = cb.WebCollaborationUrl;
                        SelectedParticipantPasscode = cb.ParticipantCode;
                        SelectedHostPassCode = cb.HostCode;

                    }

                }
                // Attached before SelectedIndex is set, so the selection below runs
                // BridgeNameBox_SelectionChanged and fills the access-number list for the chosen
                // bridge; with no matching description, index 0 is selected.
                this.collabPanel.BridgeNameBox.SelectionChanged += new SelectionChangedEventHandler(BridgeNameBox_SelectionChanged);
                //select the default bridge based on which is default bridge
                this.collabPanel.BridgeNameBox.SelectedIndex = selectIndex;
            }

        }

        /// <summary>
        /// Looks up the bridge whose description equals the selected text, copies its codes and
        /// URLs into the static properties, and rebuilds the access-number list from its numbers.
        /// </summary>
        void BridgeNameBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //get new bridge setting once user selects a new one
            if (!String.IsNullOrEmpty(this.collabPanel.BridgeNameBox.SelectedValue.ToString()))
            {
                List<ConferenceBridge> test = MyBootStrapper.ConfigurationDataManager.ConferenceBridges;
                foreach (ConferenceBridge cb in test)
                {
                    if (cb.Description.Equals(this.collabPanel.BridgeNameBox.SelectedValue.ToString()))
                    {
                        SelectedBridge = cb.Description;
                        SelectedHostURL = cb.HostWebCollaborationUrl;
                        SelectedParticipantURL = cb.WebCollaborationUrl;
                        SelectedParticipantPasscode = cb.ParticipantCode;
                        SelectedHostPassCode = cb.HostCode;
                        this.collabPanel.AccessNumberBox.Items.Clear();

                        if (cb.AccessNumbers != null)
                        {
                            this.collabPanel.AccessNumberBox.Items.Clear();
                            foreach (AccessNumber ac in cb.AccessNumbers)
                            {
                                int idx;
                                // Entries with a description use "number | description", the form
                                // that AccessNumberBox_SelectionChanged splits on '|'.
                                if (!String.IsNullOrEmpty(ac.Description))
                                {
                                    idx = this.collabPanel.AccessNumberBox.Items.Add(ac.Number + " | " + ac.Description);
                                }
                                else
                                {
                                    idx = this.collabPanel.AccessNumberBox.Items.Add(ac.Number);
                                }
                                // For each added entry, a number equal to the default bridge's
                                // first access number selects that entry; any other number sets
                                // the selection to the first entry.
                                if (MyBootStrapper.ConfigurationDataManager.DefaultConferenceBridge.AccessNumbers[0].Number.Equals(ac.Number))
                                {
                                    this.collabPanel.AccessNumberBox.SelectedIndex = idx;
                                }
                                else
                                {
                                    if (cb.AccessNumbers.Count > 0)
                                    {
                                        this.collabPanel.AccessNumberBox.SelectedIndex = 0;

                                    }
                                }

                            }
                        }


                    }

                }
            }

        }

        /// <summary>
        /// The panel for the host to display; null after CleanUp.
        /// </summary>
        public System.Windows.Controls.UserControl ControlWidget
        {
            get { return collabPanel; }
        }

        /// <summary>
        /// Static, so every handler instance sees the last value set by BuildBridgeNameBox or
        /// either selection handler.
        /// </summary>
        public static string SelectedHostPassCode
        {
            get { return selectedHostPassCode; }
            set { selectedHostPassCode = value; }
        }

        public static string SelectedParticipantPasscode
        {
            get { return selectedParticipantPasscode; }
            set { selectedParticipantPasscode = value; }
        }

        public static string SelectedBridgeNumber
        {
            get { return selectedBridgeNumber; }
            set { selectedBridgeNumber = value; }
        }

        public static string SelectedParticipantURL
        {
            get { return selectedParticipantURL; }
            set { selectedParticipantURL = value; }
        }

        public static string SelectedHostURL
        {
            get { return selectedHostURL; }
            set { selectedHostURL = value; }
        }

        public static string SelectedBridge
        {
            get { return selectedBridge; }
            set { selectedBridge = value; }
        }
    }


}
