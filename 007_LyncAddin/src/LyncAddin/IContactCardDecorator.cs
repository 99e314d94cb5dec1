/*
 * Supplies the brushes, corner radius, border thickness, window offset and effect used to draw a
 * contact card; UITheme is the only member callers can also set.
 */
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace LyncAddin
{
    public interface IContactCardDecorator
    {
        Brush GetHighLightColorBrush { get; }
        Brush GetHighLightForegroundColorBrush { get; }
        Brush GetHighLightedBorderColorBrush { get; }
        int GetBorderCornerRadius { get; }
        int GetBorderThickness { get; }
        System.Windows.Media.Brush GetBorderColorBrush { get; }
        System.Windows.Media.Brush GetBackgroundColorBrush { get; }
        System.Windows.Media.Brush GetForeGroundColorBrush { get; }
        System.Windows.Media.Brush GetItalicForeGroundColorBrush { get; }
        int GetWindowPositionOffset { get; }
        System.Windows.Media.Effects.Effect GetBorderEffect { get; }
        /// <summary>
        /// The menu item template comes back as a string, while
        /// IContactCardHandler.BuildContactList takes a ControlTemplate.
        /// </summary>
        string GetMenuItemTemplate { get; }
        int UITheme { get; set; }
    }
}
