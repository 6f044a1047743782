/*
 * Describes a failed device connection by id, name and reason; the setters are internal, so only
 * this assembly fills them.
 */
using System;
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Navigation.Request.Args
{
    public class DeviceConnectionFailedNavigationRequestArgs
    {
        public Guid DeviceId { get; internal set; }

        public string DeviceName { get; internal set; }
        
        public DisconnectionReasonEnum DisconnectionReason { get; internal set; }
    }
}
