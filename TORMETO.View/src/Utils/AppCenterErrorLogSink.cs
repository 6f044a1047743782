using System;
using Microsoft.AppCenter.Crashes;
using Serilog.Core;
using Serilog.Events;

namespace TORMETO.View.Utils
{
    /// <summary>
    /// This class is used to escalate certain Serilog errors to the <see cref="AppCenter"/> service.
    /// </summary>
    public class AppCenterErrorLogSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public AppCenterErrorLogSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        /// <summary>
        /// Every event that reaches this sink is wrapped in a new exception whose message is the
        /// rendered log text and whose inner exception is the logged one, which may be null.
        /// </summary>
        public void Emit(LogEvent logEvent)
        {
            Crashes.TrackError(new Exception(logEvent.RenderMessage(_formatProvider), logEvent.Exception));
        }
    }
}
