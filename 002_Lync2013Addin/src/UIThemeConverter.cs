/*
 * Turns a theme number into the brush used for UI colouring: null or any value other than 0 gives
 * opaque white, 0 gives one fixed opaque colour, and converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Lync2013Addin
{
    public class UIThemeConverter : IValueConverter 
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Media.SolidColorBrush theTheme = new System.Windows.Media.SolidColorBrush();
            theTheme.Color = System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);

            if (value == null)
                return theTheme;

            // Unboxing needs a boxed int; any other non-null type throws InvalidCastException.
            int themeNum = (int)value;

            switch (themeNum)
            {
                case 0:
                    theTheme.Color = System.Windows.Media.Color.FromArgb(0xFF, 0x03, 0x6D, 0xC7);
                    break;
            }

            return theTheme;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
