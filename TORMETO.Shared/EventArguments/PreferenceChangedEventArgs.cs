/*
 * Event data naming, by its Guid, the preference that changed; read-only once constructed.
 */
using System;

namespace TORMETO.Shared.EventArguments
{
    public class PreferenceChangedEventArgs : EventArgs
    {
        public PreferenceChangedEventArgs(Guid preferenceId)
        {
            PreferenceId = preferenceId;
        }

        public Guid PreferenceId { get; }
    }
}
