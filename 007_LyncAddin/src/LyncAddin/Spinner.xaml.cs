/*
 * Runs the "spinner" storyboard resource while the control is loaded and visible, and stops it on
 * every other visibility change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LyncAddin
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

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var story = this.FindResource("spinner") as Storyboard;
            // Requiring IsLoaded means a visibility change that happens before loading stops the
            // animation instead of starting it.
            if (IsLoaded && IsVisible)
                story.Begin();
            else story.Stop();
        }
    }
}
