using System;
using System.Threading;

namespace TORMETO.Shared.Extensions
{
    public static class SharedExtensions
    {
        public static Guid ToGuid(this string uuid)
        {
            return Guid.Parse(uuid);
        }

        /// <summary>
        /// Milliseconds from since to now; default(DateTime) gives a very large value.
        /// </summary>
        public static double MillisecondsSinceNow(this DateTime since)
        {
            return (DateTime.Now - since).TotalMilliseconds;
        }

        /// <summary>
        /// True when the source is null or already cancelled, so a new one must be made; false
        /// when it is live and can be cancelled.
        /// </summary>
        public static bool CanResetCancellationTokenSource(this CancellationTokenSource cancellationTokenSource)
        {
            return cancellationTokenSource == null || cancellationTokenSource.IsCancellationRequested;
        }

        /// <summary>
        /// Signal bars from 0 to 4: -60 dBm or more gives 4, then one bar less per 10 dBm, and
        /// below -90 dBm none.
        /// </summary>
        public static int GetRssiSignalBarCount(this int rssi)
        {
            return rssi >= -60 ? 4 : rssi >= -70 ? 3 : rssi >= -80 ? 2 : rssi >= -90 ? 1 : 0;
        }
    }
}
