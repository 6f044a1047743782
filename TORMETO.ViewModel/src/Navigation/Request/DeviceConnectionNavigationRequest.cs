/*
 * Asks for the device connection flow for one device id and name, with flags for immediate
 * connection and restoring.
 */
using System;

namespace TORMETO.ViewModel.Navigation.Request
{
    public class DeviceConnectionNavigationRequest : INavigationRequest
    {
        public Guid DeviceId { get; set; }

        public string DeviceName { get; set; }

        public bool ShouldConnectImmediately { get; set; }

        public bool IsRestoringConnection { get; set; }
    }
}
