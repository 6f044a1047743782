/*
 * Navigation request carrying an access point id, set once in the constructor and read-only
 * afterwards.
 */
using System;

namespace TORMETO.ViewModel.Navigation.Request
{
    public class AutoConnectInformationNavigationRequest : INavigationRequest
    {
        public Guid AccessPointId { get; }

        public AutoConnectInformationNavigationRequest(Guid accessPointId)
        {
            AccessPointId = accessPointId;
        }
    }
}
