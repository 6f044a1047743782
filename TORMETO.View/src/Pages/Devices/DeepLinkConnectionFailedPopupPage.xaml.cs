/*
 * Shows a popup whose text the localization helper builds from whether a duplicate was found and
 * the device name; the page binds to itself, and its close button asks the shared navigation
 * manager to close it.
 */
using TORMETO.View.Navigation;
using TORMETO.View.Services.Helpers;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DeepLinkConnectionFailedPopupPage : PopupPage
  {
    public string Message { get; }

    public DeepLinkConnectionFailedPopupPage(bool duplicateFound, string deviceName)
    {
      // Message is get-only and raises no change notification, so it is set before the binding
      // context and XAML read it.
      this.Message = LocalizationHelper.LocalizeDeepLinkConnectionFailedMessage(duplicateFound, deviceName);
      this.BindingContext = (object) this;
      this.InitializeComponent();
    }

    private async void CloseButton_Clicked(object sender, EventArgs e)
    {
      await MasterDetailNavigationManager.Instance.CloseDeepLinkConnectionFailedPopupPageAsync(true);
    }
  }
}
