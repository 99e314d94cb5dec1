using System;

using System.Runtime.InteropServices;

using System.Windows;

using System.Windows.Automation;

using System.Windows.Controls;

using System.Windows.Controls.Primitives;





using System.Windows.Threading;


using Framework;
using System.Diagnostics;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
	/// <summary>
	/// InProgress Window
	/// </summary>
	public partial class AutoConfigProgress : Window
	{
		#region Constants

		/// <summary>
		/// Holds string representing logging class identifier
		/// </summary>
		private const string LOGTAG = "AutoConfigProgressWindow: ";
		#endregion
		/// <summary>
		/// In Progress spinner
		/// </summary>
		private Spinner AutoConfigInProgressSpinner;

		//Top position of the window
		private int ClientWindowTop;

		//Left position of the window
		private int ClientWindowLeft;

		//Language manager
		private ILanguageManager myLanguageManager;

		public AutoConfigProgress(ILanguageManager languageManager)
		{
			ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
				LOGTAG + "Create window");
			InitializeComponent();
			myLanguageManager = languageManager;
			AutoConfigInProgressText.Text = myLanguageManager.GetDisplayText("String_AutoConfigProgress");
			AddSpinner();
		}

		/// <summary>
		/// Adds a spinner to the InProgress window
		/// </summary>
		private void AddSpinner()
		{
			AutoConfigInProgressSpinner = new Spinner();
			AutoConfigInProgressSpinner.Width = 20;
			AutoConfigInProgressSpinner.Height = 20;
			AutoConfigInProgressSpinner.Visibility = Visibility.Collapsed;
			AutoConfigInProgressSpinner.Loaded += AutoConfigInProgressSpinner_Loaded;
			AutoConfigInProgressSpinner.Unloaded += AutoConfigInProgressSpinner_Unloaded;
			AutoConfigInProgressText.Tag = AutoConfigInProgressSpinner;
			FrameworkElement.SetFlowDirection(AutoConfigInProgressSpinner, FlowDirection.LeftToRight);
			Canvas.SetTop(AutoConfigInProgressSpinner, -4); // center it - actual height is 24
			AutoConfigInProgress.Children.Add(AutoConfigInProgressSpinner);
		}

		/// <summary>
		/// Collapses the spinner when it is unloaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AutoConfigInProgressSpinner_Unloaded(object sender, RoutedEventArgs e)
		{
			AutoConfigInProgressSpinner.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Makes the spinner visible when it is loaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AutoConfigInProgressSpinner_Loaded(object sender, RoutedEventArgs e)
		{
			AutoConfigInProgressSpinner.Visibility = Visibility.Visible;
		}

		///<summary>
		//Shows the In progress Dialog
		/// </summary>
		/// <param name="top"></param>
		/// <param name="leftpos"></param>
		public void ShowInProgressDialog(int top, int leftpos)
		{
			ClientWindowTop = top;
			ClientWindowLeft = leftpos;
			ShowDialog();
		}

		///<summary>
		//Closes the In progress Dialog
		/// </summary>
		public void CloseInProgressDialog()
		{
			if (IsLoaded)
			{
				Close();
			}
		}

		/// <summary>
		/// Positions the Window when its Loaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AutoConfigProgress_Loaded(object sender, RoutedEventArgs e)
		{
			Top = ClientWindowTop;
			Left = ClientWindowLeft - ActualWidth / 2;
		}
	}
}
