using Microsoft.AppCenter.Analytics;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.Shared.Telemetry
{
    /// <summary>
    /// Hands telemetry events to App Center Analytics, only while the user has opted in to
    /// analytics.
    /// </summary>
    public static class Tracker
    {
        public static void TrackEvent(BaseTelemetryEvent telemetryEvent)
        {
            if (PersistenceManager.Instance.IsAnalyticsOpted)
            {
                Analytics.TrackEvent(telemetryEvent.Name, telemetryEvent.Properties);
            }
        }
    }
}
