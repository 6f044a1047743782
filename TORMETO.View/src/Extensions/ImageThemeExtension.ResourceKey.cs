/*
 * XAML markup extension that turns an image resource key, set as content, into the theme-specific
 * image through ImageThemeManager; a null or empty key is returned as is, without a lookup.
 */
using System;
using TORMETO.View.Services.Managers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Extensions
{
	[ContentProperty(nameof(Source))]
	public class ImageThemeExtension : IMarkupExtension
	{
		public string Source { get; set; }

		string DarkSource => Source + "_dark";

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			object image = Source;
			if (!string.IsNullOrEmpty(Source))
			{
				image = ImageThemeManager.Instance.GetThemeImageFromResourceKey(Source);
			}

			return image;
		}
	}
}
