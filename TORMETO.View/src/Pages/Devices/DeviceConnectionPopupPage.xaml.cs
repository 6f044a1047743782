/*
 * Hosts a device connection view model in a popup, passing it the page's appearing and
 * disappearing events. While a connection is in progress, the hardware back button cancels it
 * instead of closing the page. The cancel button closes the popup through the shared navigation
 * manager.
 */
using System;
using TORMETO.View.Navigation;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TORMETO.View.Services.Implementors;
using TORMETO.ViewModel;

namespace TORMETO.View.Pages.Devices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceConnectionPopupPage : PopupPage
    {
        private DeviceConnectionViewModel _viewModel = null;

        public DeviceConnectionPopupPage(Guid deviceId, string deviceName, bool connectImmediately, bool isRestoringConnection)
        {
            // The view model is set as BindingContext before InitializeComponent. It is also kept
            // in a field for the lifecycle and back-button handlers.
            this.BindingContext = _viewModel = new DeviceConnectionViewModel(deviceId, deviceName, connectImmediately,
                isRestoringConnection, new PasscodeServiceImplementor());

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _viewModel.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            bool returnValue;

            // Returning true consumes the back press, so a busy popup stays open while
            // CancelCommand runs.
            if (_viewModel.IsBusy)
            {
                _viewModel.CancelCommand.Execute(null);
                returnValue = true;
            }
            else
            {
                returnValue = base.OnBackButtonPressed();
            }

            return returnValue;
        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            await MasterDetailNavigationManager.Instance.CloseDeviceConnectionPopupPageAsync(true);
        }
    }
}
