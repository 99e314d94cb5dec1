/*
 * Runs a call control bar for the selected conversation. It owns the phone, video, collaboration,
 * option and end-call button handlers, lays out the bar's content once, and passes state changes
 * on to each handler. InitBar must run before SetMessage, Update or UpdateState, because it
 * creates the message and timer text blocks they use. After CleanUp clears the bar reference,
 * every method that checks the bar for null does nothing. Each handler gets this object so it can
 * call back, for example into HideOtherPopups.
 */
using System;
using Framework;
using LyncAddin;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using System.Diagnostics;
using Microsoft.Lync.Model;
using System.Windows.Controls;

using System.Windows.Automation;

namespace Lync2013Addin
{
	public class CCBarHandler
	{
		private const string LOGTAG = "CCBarHandler: ";

		private IBootstrapper myBootStrapper;
		private LyncCallControlBar myCCBar;
		private TextBlock messageText;

		public TextBlock TimerText { get; set; }
		public State MyState { get; set; }

		private PhoneButtonHandler phonehandler;
		private VideoButtonHandler videoHandler;
		private CollabButtonHandler collabHandler;
		private OptionButtonHandler optionHandler;
		private EndCallButtonHandler endCallHandler;

		public PhoneButtonHandler phoneHandler { get { return phonehandler; } }
		public VideoButtonHandler VideoHandler { get { return videoHandler; } }

		public CCBarHandler(IBootstrapper bootstrapper, LyncCallControlBar ccBar)
		{
			myBootStrapper = bootstrapper;
			myCCBar = ccBar;
			// Starting at IDLE means a first UpdateState(State.IDLE) matches the current state, so
			// it refreshes nothing except the video handler for group conversations.
			MyState = State.IDLE;

			phonehandler = new PhoneButtonHandler(myBootStrapper, myCCBar, this);
			videoHandler = new VideoButtonHandler(myBootStrapper, myCCBar, this);
			collabHandler = new CollabButtonHandler(myBootStrapper, myCCBar, this);
			optionHandler = new OptionButtonHandler(myBootStrapper, myCCBar, this);
			endCallHandler = new EndCallButtonHandler(myBootStrapper, myCCBar, this);
		}

		public void CleanUp()
		{
			phoneHandler.CleanUp();
			videoHandler.CleanUp();
			collabHandler.CleanUp();
			optionHandler.CleanUp();
			endCallHandler.CleanUp();

			// With the bar reference cleared, the methods guarded by a null check on myCCBar
			// become no-ops.
			myBootStrapper = null;
			myCCBar = null;
		}

		public DialPadManager CallDialPadManager{get{ return phoneHandler.CallDialPadManager; }}

		public void InitBar()
		{
			phoneHandler.Init();
			videoHandler.Init();
			collabHandler.Init();
			optionHandler.Init();
			endCallHandler.Init();

		    messageText = new TextBlock();
			messageText.FontFamily = GUIConstants.FontFamily;
			messageText.FontStyle = GUIConstants.FontStyle;
			messageText.FontSize = 14;
			messageText.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(188,190,192));
			messageText.Margin = new System.Windows.Thickness(0,0,5,0);
			messageText.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			messageText.TextWrapping = System.Windows.TextWrapping.Wrap;

			TimerText = new TextBlock();
			TimerText.FontFamily = GUIConstants.FontFamily;
			TimerText.FontStyle = GUIConstants.FontStyle;
			TimerText.FontSize = 16;
			TimerText.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255,255,255));
			TimerText.Margin = new System.Windows.Thickness(0,0,0,0);
			TimerText.VerticalAlignment = System.Windows.VerticalAlignment.Center;

			myCCBar.AddToLeftBar(phoneHandler.MyButton);
			myCCBar.AddToLeftBar(videoHandler.MyButton);
			myCCBar.AddToLeftBar(collabHandler.MyButton);
			myCCBar.AddToLeftBar(optionHandler.MyButton);
			myCCBar.AddToLeftBar(messageText);
			// This runs after messageText is created because it may call SetMessage, which writes
			// to messageText.
			UpdateBarForNumberOfParticpants();
			// The end-call button and timer start hidden; UpdateState shows them on CALLING or
			// CONNECTED and hides them again on IDLE.
			endCallHandler.MyButton.Visibility = System.Windows.Visibility.Collapsed;
			myCCBar.AddToRightBar(endCallHandler.MyButton);
			TimerText.Visibility = System.Windows.Visibility.Collapsed;


			myCCBar.AddToRightBar(TimerText);
			myCCBar.UITheme = myBootStrapper.ConfigurationDataManager.UITheme;
		}

		/// <summary>
		/// Hides every popup except the one passed in, and a null argument hides all four. The
		/// end-call handler is never hidden here.
		/// </summary>
		public void HideOtherPopups(CCBButtonHandler popUp)
		{
			if(popUp != phoneHandler)
			{
				phoneHandler.Hide();
			}
			if(popUp != videoHandler)
			{
				videoHandler.Hide();
			}
			if(popUp != collabHandler)
			{
				collabHandler.Hide();
			}
			if(popUp != optionHandler)
			{
				optionHandler.Hide();
			}
		}

		public void HandleMinMaxState()
		{
			phoneHandler.Hide();
			videoHandler.Hide();
			collabHandler.Hide();
			optionHandler.Hide();
		}

		public void UpdateBarForNumberOfParticpants()
		{
			if (myCCBar == null)
				return;

			LyncAddinConversation myCon = myCCBar.GetSelectedConversation();
			ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,"CCBarHandler: UpdateBarForNumberOfParticants");
			// The buttons change only outside an active call, so during a call they keep whatever
			// visibility they last had.
			if(myCon != null && myCon.Participants != null  && !AddinConversationState.isInAnActiveCall(myCon.State)) 
			{
				// With more than one participant, the phone and video buttons are hidden, and the
				// multi-user text appears only when the collaboration button is also collapsed.
				if (myCon.Participants.Count > 1)
				{
					phoneHandler.MyButton.Visibility = System.Windows.Visibility.Collapsed;
					videoHandler.MyButton.Visibility = System.Windows.Visibility.Collapsed;
					if(collabHandler.MyButton.Visibility == System.Windows.Visibility.Collapsed)
					{
						SetMessage(myBootStrapper.LanguageManager.GetDisplayText("String_CallToMultipleUser"));
					}
					else
					{
						SetMessage(string.Empty);
					}
				}
				else
				{
					phoneHandler.MyButton.Visibility = System.Windows.Visibility.Visible;
					videoHandler.MyButton.Visibility = System.Windows.Visibility.Visible;
					SetMessage(string.Empty);
				}
			}
		}


		public enum State
		{
			IDLE = 0,
			CALLING,
			CONNECTED,
			HELD
		}

		public void UpdateState(State s)
		{
			if (myCCBar == null)
				return;

			ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,"CCBarHandler: ----Number of Participant :" + myCCBar.MyConversation.Participants.Count);
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "CCBarHandler: ----CCBar current state :" + MyState + " new state is:" + s.ToString());
			// Repeating the current state skips the switch and the handler refresh. HELD matches
			// no case, so the end-call button and timer keep their visibility while the handlers
			// still update.
			if(s != MyState)
			{
				MyState = s;
				switch(MyState)
				{
					case State.CALLING:
					case State.CONNECTED:
						TimerText.Text = String.Empty;
						endCallHandler.MyButton.Visibility = System.Windows.Visibility.Visible;
						TimerText.Visibility = System.Windows.Visibility.Visible;
						break;
					case State.IDLE:
						endCallHandler.MyButton.Visibility = System.Windows.Visibility.Collapsed;
						TimerText.Visibility = System.Windows.Visibility.Collapsed;
						break;
				}
				
				phoneHandler.UpdateState();
				videoHandler.UpdateState();
				collabHandler.UpdateState();
				optionHandler.UpdateState();
				endCallHandler.UpdateState();
			}
			// For group conversations the video handler is refreshed on every call, even when the
			// state did not change.
			if(myCCBar.MyConversation.Participants.Count > 1)
			{
				videoHandler.UpdateState();
			}
		}

		public void Update()
		{
			if(myCCBar == null)
				return;
            
			ResizeCheck();
			optionHandler.UpdateState();
            
		}

		private void ResizeCheck()
		{
			// Setting the same text again recomputes MaxWidth from the bar's current width after a
			// resize.
			if(messageText.Text != null && messageText.Text.Length>0) // If there is a message, make sure to adjust its max size
			{
				SetMessage(messageText.Text);
			}
		}

		public void SetMessage(string msg)
		{
			if(myCCBar == null)
				return;

			// An empty or null message clears the text but leaves the previous font size and
			// MaxWidth in place.
			messageText.Text = msg;
			if (!string.IsNullOrEmpty(msg))
			{
                // Messages of 36 to 60 characters use font size 12. Longer ones are cut to 59
                // characters plus "...", so an 80-character message becomes 62 characters at size
                // 12.
                if (messageText.Text.Length > 35)
				{
				    if (messageText.Text.Length > 60)
                    {
						messageText.Text = messageText.Text.Substring(0, 59) + "...";    
                    }
					messageText.FontSize = 12;
				}
				else
				{
					messageText.FontSize = 14;
				}
				double bWidth = myCCBar.ActualWidth;
				// Widths under 342 are treated as 430, so MaxWidth is width minus 257. For
				// example, 500 gives 243 and 300 gives 173.
				if(bWidth<342)
				{
					bWidth = 430;
				}
				messageText.MaxWidth = bWidth - 342 + 85;
			}
		}

		public void UpdateMuteState()
		{
			if(myCCBar == null)
				return;
            
			phoneHandler.UpdateMuteState();
		}

		public Button EndCallButton
		{
			get { return endCallHandler.MyButton; }
		}

		public void HandleVideoActive(bool active)
		{
			if(myCCBar == null)
				return;

			videoHandler.HandleVideoActive(active);
		}

		public bool IsWaitingForVideo
		{
			// Reports the video handler's VideoActive flag.
			get { return videoHandler.VideoActive; }
		}

		public void UpdatePhoneState()
		{
			// This method also checks the phone handler for null before forwarding the update.
			if(myCCBar == null || phoneHandler == null)
				return;

			phoneHandler.UpdateState();
		}
	}
}
