// Stand-in for App Center Analytics (Microsoft.AppCenter.Analytics): sends nothing anywhere; while enabled (off until the
// app enables it) it writes each tracked event to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static bool _enabled;

        public static Task SetEnabledAsync(bool enabled)
        {
            _enabled = enabled;
            return Task.CompletedTask;
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (_enabled)
            {
                Console.WriteLine($"[Analytics] {name} {string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => $"{p.Key}={p.Value}"))}");
            }
        }
    }
}
