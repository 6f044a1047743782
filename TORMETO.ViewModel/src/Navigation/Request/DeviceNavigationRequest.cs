/*
 * Wraps DeviceNavigationRequestArgs so all device page settings travel as one navigation request.
 */
using TORMETO.ViewModel.Navigation.Request.Args;

namespace TORMETO.ViewModel.Navigation.Request
{
    public class DeviceNavigationRequest : INavigationRequest
    {
        public DeviceNavigationRequestArgs Args { get; set; }
    }
}
