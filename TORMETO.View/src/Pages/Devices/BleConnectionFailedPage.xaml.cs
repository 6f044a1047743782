/*
 * Builds a view model from the navigation request's device id, name and disconnection reason, and
 * binds the compiled XAML page to it.
 */
using TORMETO.ViewModel;
using TORMETO.ViewModel.Navigation.Request.Args;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BleConnectionFailedPage : TORMETOContentPage
    {
        public BleConnectionFailedPage(DeviceConnectionFailedNavigationRequestArgs requestArgs)
        {
            // Assigned before InitializeComponent, so bindings created while the XAML loads
            // already see this view model.
            BindingContext = new DeviceConnectionFailedViewModel(requestArgs.DeviceId, requestArgs.DeviceName, requestArgs.DisconnectionReason);
            InitializeComponent();
        }
    }
}
