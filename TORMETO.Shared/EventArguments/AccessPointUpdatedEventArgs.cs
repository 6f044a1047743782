/*
 * Event data naming, by its Guid, the access point that was updated; read-only once constructed.
 */
using System;

namespace TORMETO.Shared.EventArguments
{
    public class AccessPointUpdatedEventArgs : EventArgs
    {
        public AccessPointUpdatedEventArgs(Guid accessPointId)
        {
            AccessPointId = accessPointId;
        }

        public Guid AccessPointId { get; }
    }
}
