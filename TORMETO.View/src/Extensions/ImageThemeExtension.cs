/*
 * Turns an image name into an embedded-resource image, picking a dark-theme variant when the
 * shared template view model's base theme is Dark.
 */
using TORMETO.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Extensions
{
    [ContentProperty("Source")]
    public class ImageThemeExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public dynamic ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
                return null;

            string image_path;
            // For example, Source "Close" yields "TORMETO.View.Images.Dark.Close.png" under Dark
            // and "TORMETO.View.Images.Close.png" otherwise; the theme is read only when the value
            // is provided.
            if (TemplateViewModel.Instance.BaseTheme == Shared.Enums.BaseThemeEnum.Dark)
                image_path = "TORMETO.View.Images.Dark." + Source + ".png";
            else
                image_path = "TORMETO.View.Images." + Source + ".png";

            var imageSource = ImageSource.FromResource(image_path);

            return imageSource;
        }
    }
}
