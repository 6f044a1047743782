/*
 * Reports a failed deep-link connection: whether a duplicate was found and, optionally, the device
 * name, which is null when omitted.
 */
namespace TORMETO.ViewModel.Navigation.Request
{
    public class DeepLinkConnectionFailedNavigationRequest : INavigationRequest
    {
        public bool DuplicateFound { get; }

        public string DeviceName { get; }

        public DeepLinkConnectionFailedNavigationRequest(bool duplicateFound, string deviceName = null)
        {
            DuplicateFound = duplicateFound;
            DeviceName = deviceName;
        }
    }
}
