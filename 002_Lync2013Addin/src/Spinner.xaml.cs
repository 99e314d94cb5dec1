/*
 * A WPF control that runs its "spinner" storyboard resource only while it is both loaded and
 * visible, starting or stopping the animation whenever visibility changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Lync2013Addin
{
    /// <summary>
    /// Interaction logic for Spinner.xaml
    /// </summary>
    public partial class Spinner : UserControl
    {

        public Spinner()
        {
            InitializeComponent();
        }

        #region EVENTS//+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Storyboard storyboard = FindResource("spinner") as Storyboard;
            // IsLoaded is checked as well, so a visibility change before loading stops the
            // animation instead of starting it.
            if (IsLoaded && IsVisible)
                storyboard.Begin();
            else            
                storyboard.Stop();
        }

        #endregion Events

    }
}
