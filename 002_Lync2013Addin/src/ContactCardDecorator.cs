/*
 * Supplies fixed colours and metrics for the add-in's contact card menus through
 * IContactCardDecorator getters. The menus get square corners, a one-unit border, no position
 * offset, no border effect, a white background and a highlight that keeps the normal text brush.
 * Every brush is built once, frozen and shared by all instances.
 */
using System.Windows.Media;
using System.Windows.Media.Effects;
using LyncAddin;

namespace Lync2013Addin
{
    /// <summary>
    /// The look of the add-in's menus on the Lync 2013 contact card: Lync 2013's flat white menus with a blue highlight.
    /// </summary>
    public class ContactCardDecorator : IContactCardDecorator
    {
        /// <summary>
        /// Freezing makes each brush immutable, so the static instances can be shared across
        /// windows and threads.
        /// </summary>
        private static readonly Brush HighLightBrush = Freeze(new SolidColorBrush(Color.FromRgb(0xDE, 0xEC, 0xF9)));
        private static readonly Brush HighLightBorderBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x00, 0x72, 0xC6)));
        private static readonly Brush BorderBrush = Freeze(new SolidColorBrush(Color.FromRgb(0xC6, 0xC6, 0xC6)));
        private static readonly Brush ForegroundBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x44, 0x44, 0x44)));
        private static readonly Brush ItalicForegroundBrush = Freeze(new SolidColorBrush(Color.FromRgb(0x84, 0x84, 0x84)));

        public Brush GetHighLightColorBrush
        {
            get { return HighLightBrush; }
        }

        public Brush GetHighLightForegroundColorBrush
        {
            // Highlighted text uses the same brush as normal text; only the background and border
            // change on highlight.
            get { return ForegroundBrush; }
        }

        public Brush GetHighLightedBorderColorBrush
        {
            get { return HighLightBorderBrush; }
        }

        public int GetBorderCornerRadius
        {
            get { return 0; }
        }

        public int GetBorderThickness
        {
            get { return 1; }
        }

        public Brush GetBorderColorBrush
        {
            get { return BorderBrush; }
        }

        public Brush GetBackgroundColorBrush
        {
            get { return Brushes.White; }
        }

        public Brush GetForeGroundColorBrush
        {
            get { return ForegroundBrush; }
        }

        public Brush GetItalicForeGroundColorBrush
        {
            get { return ItalicForegroundBrush; }
        }

        public int GetWindowPositionOffset
        {
            get { return 0; }
        }

        public Effect GetBorderEffect
        {
            // Null means the menu border gets no effect.
            get { return null; }
        }

        public string GetMenuItemTemplate
        {
            get { return "LyncLeafMenuItem"; }
        }

        /// <summary>
        /// Only stored; none of the getters here read it, so every theme gets the same look.
        /// </summary>
        public int UITheme { get; set; }

        private static Brush Freeze(Brush brush)
        {
            brush.Freeze();
            return brush;
        }
    }
}
