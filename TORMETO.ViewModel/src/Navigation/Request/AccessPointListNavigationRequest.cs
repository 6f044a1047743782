/*
 * Asks for the access point list, optionally carrying details of a device connection that failed.
 */
using TORMETO.ViewModel.Navigation.Request.Args;

namespace TORMETO.ViewModel.Navigation.Request
{
    public class AccessPointListNavigationRequest : INavigationRequest
    {
        public DeviceConnectionFailedNavigationRequestArgs DeviceConnectionFailedNavigationRequestArgs { get; set; }
    }
}
