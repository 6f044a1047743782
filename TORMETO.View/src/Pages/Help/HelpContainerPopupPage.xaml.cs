/*
 * Shows a caller-supplied view inside this popup's frame, with a cancel image whose tap closes the
 * popups through a navigation extension.
 */
using TORMETO.View.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Help
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HelpContainerPopupPage : PopupPage
	{

		public Xamarin.Forms.View HelpView { get; }

		/// <summary>
		/// Passes null, so the frame is left with no content.
		/// </summary>
		public HelpContainerPopupPage() : this(null)
		{
		}

		public HelpContainerPopupPage(Xamarin.Forms.View helpView)
		{
			HelpView = helpView;
			// Set before InitializeComponent so that XAML bindings resolve against this page's own
			// properties.
			BindingContext = this;
			InitializeComponent();
			
			HelpViewFrame.Content = HelpView;
		}

		private async void CancelImage_Tapped(object sender, EventArgs e)
		{
			await Navigation.SafePopAllPopupAsync(true);
		}
	}
}
