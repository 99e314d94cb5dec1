/*
 * Wraps a user options pane and forwards connection-state, mode, call-forward and progress updates
 * to it, doing nothing when no pane is set. Subclasses assign optionSettingPane and
 * myBootstrapper. Initialize reads the configuration data manager from the bootstrapper, so the
 * bootstrapper must be set first, and Enable then reads the active provider type from that
 * manager. Disable clears both references even when the pane's disable call throws, so Initialize
 * has to run again with a bootstrapper before Enable is used. After CloseWindow drops the pane,
 * every forwarding method becomes a no-op.
 */
using System;

using Microsoft.Practices.ServiceLocation;

using System.Diagnostics;
using Galdevia.UCA.Logger;

using System.Windows;


namespace Framework
{
    public abstract class UserOptionsPaneManager : IUserOptionsPaneManager, IManageable
    {
        private const string LOGTAG = "UserOptionsPaneManager: ";

        /// <summary>
        /// Target of every forwarding call; null until a subclass assigns it, and set back to null
        /// by CloseWindow.
        /// </summary>
        protected IUserOptionsPane optionSettingPane = null;

        IConfigurationDataManager myConfigurationDataManager;

        /// <summary>
        /// Must be non-null before Initialize runs, because Initialize dereferences it without a
        /// check.
        /// </summary>
        protected IBootstrapper myBootstrapper = null;

        public void Initialize()
        {
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
        }

        /// <summary>
        /// Returns false without touching the configuration manager when no pane exists, and true
        /// after enabling it.
        /// </summary>
        public virtual bool Enable()
        {
            if(optionSettingPane != null)
            {
                // The pane receives the active provider type's name in lower case, while the log
                // line below records it unchanged.
                optionSettingPane.enable(myConfigurationDataManager.ActiveProviderType.ToString().ToLower());
                
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "optionSettingPane instantiated in mode " + myConfigurationDataManager.ActiveProviderType.ToString());
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true whether or not a pane exists; the pane itself stays assigned, and only
        /// CloseWindow releases it.
        /// </summary>
        public bool Disable()
        {
            try
            {
                if (optionSettingPane != null)
                {
                    optionSettingPane.disable();
                }
                else
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "optionSettingPane not instantiated");
                }

                return true;
            }
            finally
            {
                myBootstrapper = null;
                myConfigurationDataManager = null;
            }
        }

        public Window GetUserOptionsPane()
        {
            // A direct cast: a null pane gives null, and a pane that is not a Window throws
            // InvalidCastException.
            return (Window)optionSettingPane;
        }

        public IntPtr GetUserOptionPaneHandle()
        {
            if(optionSettingPane != null)
            {
                return optionSettingPane.OptionPaneHandle;
            }

            // IntPtr.Zero signals that no pane exists.
            return IntPtr.Zero;
        }

        public bool IsMocOrAddinAtTop()
        {
            // Short-circuit keeps the pane method from being called on null; no pane yields false.
            return ((optionSettingPane != null) && optionSettingPane.IsMocOrAddinAtTop());
        }

        public void SwitchMode(string mode, bool allowSameProvider = false)
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.SwitchMode(mode, allowSameProvider);
            }
        }

        public void updateOptionPane(string mode)
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.UpdateOptionPane(mode);
            }
        }

        public void updateOptionPaneForSetCallFwd(string mode)
        {
            if (optionSettingPane != null)
            {
                optionSettingPane.UpdateOptionPaneForSetCallFwd(mode);
            }
        }

        public void changeToDisconnected(string reason)
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.ChangePaneToDisconnected(reason);
            }
        }

        public void changeToConnecting(string reason)
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.ChangePaneToConnecting(reason);
            }
        }

        public void changeToConnected(string reason)
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.ChangePaneToConnected(reason);
            }
        }

        public void changeToNetworkOutage(string reason)
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.ChangePaneToNetworkOutage(reason);
            }
        }

        public void ChangeToVDI()
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.ChangePaneToVDI();
            }
        }

        public void enableCallForwardButton(string mode, bool enable)
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.EnableCallForwardButton(mode, enable);
            }
        }

        public void UpdateOptionPaneToInProgress(String progressMsg, bool bNeedRebuild)
        {
            if (optionSettingPane != null)
            {
                // The message is reformatted for wrapping before the pane sees it.
                optionSettingPane.UpdateOptionPaneToInProgress(FormatProgressMessage(progressMsg), bNeedRebuild);
            }
        }

        /// <summary>
        /// Null or empty input yields an empty string. Messages of 42 characters or fewer, or ones
        /// that already contain a newline, pass through unchanged. Otherwise one newline goes after
        /// the first space at index 28 or later. For example, a 50-character message with its first
        /// such space at index 31 gets "\n" inserted at index 32. If no space follows index 27, the
        /// message is unchanged. Every call, reformatted or not, is logged at Verbose level.
        /// </summary>
        private String FormatProgressMessage(String progressMsg)
        {
            if (String.IsNullOrEmpty(progressMsg)) return String.Empty;

            String newMsg = progressMsg;

            // Add a newline after the first space from the 29th character on if the progress message is longer than 42 characters
            // and if the message doesn't already contain a newline.
            if (progressMsg.Length > 42 && progressMsg.IndexOf('\n') == -1)
            {
                char[] charArray = newMsg.ToCharArray();

                for (int x = 28; x < charArray.Length; x++)
                {
                    if (' ' == charArray[x])
                    {
                        // Insert returns a new string, and the loop stops at once, so charArray
                        // still matches the original text it scanned.
                        newMsg = newMsg.Insert(x + 1, "\n");
                        break;
                    }
                }
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "FormatProgressMessage: orig='" + progressMsg + "' mod='" + newMsg + "'");

            return newMsg;
        }

        public void hide()
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.hide();
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "optionSettingPane not instantiated");
            }
        }

        public void HandleNetworkReconnect()
        {
            if (optionSettingPane != null)
            {
                // Reconnect handling only makes the existing pane visible; without a pane it just
                // logs.
                optionSettingPane.MakeVisible();
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "optionSettingPane not instantiated");
            }
        }

        public void CloseWindow()
        {
            if(optionSettingPane != null)
            {
                optionSettingPane.CloseWindow();
                // Dropping the reference after closing turns later forwarding calls into no-ops
                // instead of calls on a closed window.
                optionSettingPane = null;
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "optionSettingPane null on close window");
            }
        }
    }
}
