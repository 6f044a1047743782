using Microsoft.AppCenter.Analytics;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.Shared.Telemetry
{
    /// <summary>
    /// Hands telemetry events to App Center Analytics, which records them only while it is enabled
    /// (the user's opt-in choice).
    /// </summary>
    public static class Tracker
    {
        public static void TrackEvent(BaseTelemetryEvent telemetryEvent)
        {
            Analytics.TrackEvent(telemetryEvent.Name, telemetryEvent.Properties);
        }
    }
}
