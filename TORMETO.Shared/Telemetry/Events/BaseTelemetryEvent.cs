using System;
using System.Collections.Generic;
using System.Globalization;

namespace TORMETO.Shared.Telemetry.Events
{
    /// <summary>
    /// An analytics event: its name is the class name without the "TelemetryEvent" suffix, and
    /// its properties are the constructor's arguments as invariant-culture strings.
    /// </summary>
    public abstract class BaseTelemetryEvent
    {
        private const string SUFFIX = "TelemetryEvent";

        protected BaseTelemetryEvent(params (string Key, object Value)[] properties)
        {
            foreach (var property in properties)
            {
                // A repeated key keeps its last value.
                Properties[property.Key] = Convert.ToString(property.Value, CultureInfo.InvariantCulture);
            }
        }

        public string Name => GetType().Name.Replace(SUFFIX, string.Empty);

        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }
}
