/*
 * Event data carrying the reason a connection ended; the constructor sets the reason once and it
 * stays read-only afterwards.
 */
using System;
using TORMETO.Shared.Enums;

namespace TORMETO.Shared.EventArguments
{
    public class DisconnectionEventArgs : EventArgs
    {
        public DisconnectionEventArgs(DisconnectionReasonEnum disconnectionReason)
        {
            DisconnectionReason = disconnectionReason;
        }

        public DisconnectionReasonEnum DisconnectionReason { get; }
    }
}
