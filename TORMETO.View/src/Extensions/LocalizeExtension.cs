/*
 * XAML markup extension that returns the localized string for the Text key through
 * LocalizationManager, or an empty string when Text is null; an empty Text is still looked up.
 */
using System;
using TORMETO.View.Services.Managers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Extensions
{
	[ContentProperty(nameof(Text))]
	public class LocalizeExtension : IMarkupExtension
	{
		public string Text { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			string localized = string.Empty;

			if (Text != null)
			{
				localized = LocalizationManager.Instance.Localize(Text);
			}

			return localized;
		}
	}
}
