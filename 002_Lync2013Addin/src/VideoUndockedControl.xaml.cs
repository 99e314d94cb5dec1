/*
 * A WPF user control whose only behaviour in code is loading its XAML-defined content when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Gme.Video;
using Galdevia.Common;
using Galdevia.IPT.Video;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Galdevia.Communicator.MessageBindings;
using Galdevia.UCA.Communicator;
using System.Windows.Interop;
using Galdevia.Communicator.WindowsSystem;

namespace Lync2013Addin
{
    /// <summary>
    /// Interaction logic for VideoUndockedControl.xaml
    /// </summary>
    public partial class VideoUndockedControl : UserControl
    {
        public VideoUndockedControl()
        {
            // This loads the markup compiled into this partial class, so it must run before any
            // XAML-named element is touched, as those fields stay null until then.
            InitializeComponent();
        }
    }
}
