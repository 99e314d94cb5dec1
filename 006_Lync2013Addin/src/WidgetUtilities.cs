/*
 * Builds WPF menu items with a shared look. The three short overloads all forward to the
 * four-argument BuildMenuItem, which picks the header, applies DecoratorMenu styling, and sets the
 * tag and icon only when they are supplied.
 */
using System.Windows.Controls;
using System.Windows;

namespace Lync2013Addin
{
    public static class WidgetUtilities
    {
        public static MenuItem BuildMenuItem(string name)
        {
            // The name serves as both the header and the tag, for example BuildMenuItem("Copy")
            // gives header "Copy" and Tag "Copy".
            return BuildMenuItem(name, name, name, null);
        }

        public static MenuItem BuildMenuItem(string name, Image icon)
        {
            return BuildMenuItem(name, name, name, icon);
        }

        /// <summary>
        /// An Image argument selects the icon overload instead; any other object, including a
        /// string, is stored as the Tag here.
        /// </summary>
        public static MenuItem BuildMenuItem(string name, object tagValue)
        {
            return BuildMenuItem(name, name, tagValue, null);
        }

        /// <summary>
        /// value takes priority over name for the header; if both are null, Header stays unset.
        /// </summary>
        public static MenuItem BuildMenuItem(string name, string value, object tagValue, Image icon)
        {
            MenuItem newMenuItem = new MenuItem();

            // Need to make sure we have a header name
            if (value != null)
            {
                newMenuItem.Header = value;
            }
            else if (name != null)
            {
                newMenuItem.Header = name;
            }

            DecoratorMenu(newMenuItem);

            // A null tag or icon leaves the MenuItem default in place rather than overwriting it.
            if (tagValue != null)
            {
                newMenuItem.Tag = tagValue;
            }

            //Determine if we have an icon for the menu item
            if (icon != null)
            {
                newMenuItem.Icon = icon;
            }

            //return the menu
            return newMenuItem;
        }

        /// <summary>
        /// Public so items created elsewhere can get the same font, alignment, visibility and
        /// foreground as those built here.
        /// </summary>
        public static void DecoratorMenu(MenuItem newMenuItem)
        {
            newMenuItem.FontSize = 12;
            newMenuItem.FontFamily = Framework.GUIConstants.FontFamily;
            newMenuItem.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            newMenuItem.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            newMenuItem.Visibility = Visibility.Visible;
            // The foreground is a fixed opaque colour parsed from a hex string, and a new brush is
            // created for every item.
            newMenuItem.Foreground = new System.Windows.Media.BrushConverter().ConvertFromString("#FF525154") as System.Windows.Media.SolidColorBrush;
        }
    }
}
