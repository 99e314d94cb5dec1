/*
 * Converts a bound integer into a brush for one-way WPF bindings: 0 gives a fixed opaque colour,
 * while any other integer or null gives opaque white.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Lync2013Addin
{
    public class UIThemeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush = new SolidColorBrush();
            brush.Color = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
            if (value == null)
            {
                return brush;
            }
            // A non-null value that is not a boxed int throws InvalidCastException here.
            int temp = (int)value;
            if (temp == 0)
            {
                brush.Color = System.Windows.Media.Color.FromArgb(255, 3, 109, 199);
            }
            return brush;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only source-to-target conversion is supported.
            throw new System.NotSupportedException();
        }


    }
}
