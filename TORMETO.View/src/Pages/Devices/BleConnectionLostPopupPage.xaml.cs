/*
 * Popup shown when a Bluetooth LE connection is lost. It binds to itself to display a localized
 * disconnection reason. Its two buttons hand off to the shared navigation manager: one opens the
 * connection-failed help with the same request args, the other closes this popup.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Navigation;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Navigation.Request.Args;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BleConnectionLostPopupPage : PopupPage
    {
        /// <summary>
        /// Kept so the help button can forward the original request unchanged.
        /// </summary>
        private readonly DeviceConnectionFailedNavigationRequestArgs _requestArgs;

        public string Message { get; }

        public BleConnectionLostPopupPage(DeviceConnectionFailedNavigationRequestArgs requestArgs)
        {
            _requestArgs = requestArgs;

            Message = LocalizationHelper.LocalizeDisconnectionReason(requestArgs.DisconnectionReason);

            // Message is assigned first because, as a getter-only property, it raises no change
            // notice for bindings to pick up later.
            BindingContext = this;

            InitializeComponent();
        }

        private async void HelpButton_Clicked(object sender, TouchedEventArgs e)
        {
            await MasterDetailNavigationManager.Instance.NavigateToBleConnectionFailedAsync(_requestArgs);
        }

        private async void CloseButton_Clicked(object sender, TouchedEventArgs e)
        {
            await MasterDetailNavigationManager.Instance.CloseBleConnectionLostPopupPageAsync(true);
        }
    }
}
