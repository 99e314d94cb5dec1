/*
 * Base for building contact-card menu content. Subclasses produce the element lists for a contact
 * or a set of bridge lines. They use shared helpers that append separators and grey caption text,
 * and that pick a phone-type icon. The constructor pulls its collaborators from the bootstrapper
 * once and keeps them for these helpers.
 */
namespace LyncAddin
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using Framework;

    public abstract class ContactCardHandler : IContactCardHandler
    {
        protected ILanguageManager myLanguageManager;
        protected IImageStore myImageStore;
        protected PreferredDeviceManager myPreferredDeviceManager;
        protected IContactCardDecorator myCCDecorator;
        protected IVideoManager myVideoManager;
        private const double TitleFontSize = 12;

        public abstract List<FrameworkElement> BuildContactList(IContact con, ControlTemplate menuTemplate);
        public abstract List<FrameworkElement> BuildBridgeContactList(List<Line> bridgeLineSet);

        public ContactCardHandler(IBootstrapper bootstrapper)
        {
            myLanguageManager = bootstrapper.LanguageManager;
            myImageStore = bootstrapper.ImageStore;
            myPreferredDeviceManager = bootstrapper.PreferredDeviceManager;
            // The cast throws InvalidCastException for any IBootstrapper that is not a
            // LyncBootstrapper, so this handler works only with that bootstrapper.
            myCCDecorator = ((LyncBootstrapper)bootstrapper).ContactCardDecorator;
            myVideoManager = bootstrapper.VideoManager;
        }

        protected void AddMenuSeparator(List<FrameworkElement> list)
        {
            Separator sep = new Separator();
            // The separator colour comes from the decorator's border brush, read anew for each
            // separator added.
            sep.Background = myCCDecorator.GetBorderColorBrush;
            list.Add(sep);
        }

        protected void AddMenuText(List<FrameworkElement> list, String text)
        {
            // The caption uses the shared GUI font settings at size 12, a fixed grey of RGB
            // 109,110,113, and margins of 10 left and right, 5 top and 10 bottom.
            TextBlock phoneText = new TextBlock()
            {
                Text = text, 
                FontSize = TitleFontSize,
                FontFamily = Framework.GUIConstants.FontFamily,
                FontStyle = Framework.GUIConstants.FontStyle,                
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(109, 110, 113)),
                Margin = new Thickness(10, 5, 10, 10)
            };
            list.Add(phoneText);
        }

        /// <summary>
        /// Matching is exact and case-sensitive against "Work", "Home", "Mobile", "Other" and
        /// "Workvideo". Any other value, such as "work", yields an Image with no Source but the
        /// same size and margin. A null argument throws at Equals.
        /// </summary>
        protected System.Windows.Controls.Image ImageToDisplay(String imageTypeToUse)
        {
            System.Windows.Controls.Image clickImage = new System.Windows.Controls.Image();
            if (imageTypeToUse.Equals("Work"))
            {
                clickImage.Source = myImageStore.WorkImage;
            }
            else if (imageTypeToUse.Equals("Home"))
            {
                clickImage.Source = myImageStore.HomeImage;
            }
            else if (imageTypeToUse.Equals("Mobile"))
            {
                clickImage.Source = myImageStore.MobileImage;
            }
            else if (imageTypeToUse.Equals("Other"))
            {
                clickImage.Source = myImageStore.OtherImage;
            }
            else if (imageTypeToUse.Equals("Workvideo"))
            {
                clickImage.Source = myImageStore.VideoImage;
            }

            // The icon is capped at 27 units high, with a 3-unit right margin that separates it
            // from the content that follows.
            clickImage.MaxHeight = 27;
            clickImage.Margin = new Thickness(0, 0, 3, 0);
            clickImage.HorizontalAlignment = HorizontalAlignment.Left;
            return clickImage;
        }
    }
}
