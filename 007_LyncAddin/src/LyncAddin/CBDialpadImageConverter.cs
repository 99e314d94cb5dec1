/*
 * A WPF value converter that returns the dial-pad image from the image store no matter what value
 * is bound. The store is taken from the bootstrapper once, at construction. Converting back
 * throws, so bindings that use this converter must be one-way.
 */
using System;
using System.Windows.Data;
using System.Globalization;

using Framework;

namespace LyncAddin
{
    public class CBDialpadImageConverter : IValueConverter
    {
        protected IImageStore ImageStore { get; set; }

        public CBDialpadImageConverter(IBootstrapper bootstrapper)
        {
            this.ImageStore = bootstrapper.ImageStore;
        }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (this.ImageStore.DialPadImage);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
