/*
 * Turns a CBDialpadImageType value into the matching dial pad ImageSource for WPF binding. The
 * constructor swaps in the bootstrapper's image store, which must be a LyncImageStore, and Convert
 * reads the image for each type from that store.
 */
using System;
using Framework;
using LyncAddin;
using System.Windows.Media;

namespace Lync2013Addin
{
    internal class CBDialpadImageConverter : LyncAddin.CBDialpadImageConverter
    {
        internal CBDialpadImageConverter(IBootstrapper bootstrapper)
            : base(bootstrapper)
        {
            // Throws InvalidCastException at construction if the bootstrapper's store is not a
            // LyncImageStore; Convert relies on this to cast ImageStore back.
            ImageStore = (IImageStore)(LyncImageStore)bootstrapper.ImageStore;
        }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws if value is null or not a CBDialpadImageType.
            CBDialpadImageType type = (CBDialpadImageType)value;
            ImageSource imagePath = null;

            LyncImageStore lyncImageStore = (LyncImageStore)ImageStore;

            switch (type)
            {
                case CBDialpadImageType.AstrixActive:
                {
                    imagePath = lyncImageStore.DialPadImage;
                    break;
                }
                case CBDialpadImageType.AstrixHover:
                {
                    imagePath = lyncImageStore.DialPadImageMouseDown;
                    break;
                }
                case CBDialpadImageType.NumbersPoundActive:
                {
                    imagePath = lyncImageStore.DialPadImageMouseOver;
                    break;
                }
                default:
                {
                    imagePath = ImageStore.DialPadImage;
                    break;
                }
            }

            return imagePath;
        }
    }
}
