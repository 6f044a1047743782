using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;

namespace TORMETO.View.Utils
{
    public static class LogSinkExtensions
    {
        /// <summary>
        /// Configures the Serilog logger to escalate all <see cref="LogEventLevel.Error"/> logs to <see cref="AppCenter"/>.
        /// </summary>
        /// <param name="loggerConfiguration">The Serilog Logger configuration.</param>
        /// <param name="formatProvider">Supplies culture-specific formatting information, or null.</param>
        public static LoggerConfiguration AppCenterError(this LoggerSinkConfiguration loggerConfiguration, IFormatProvider formatProvider = null)
        {
            // Only events at Error level or higher reach the sink. Warnings and below never become
            // tracked errors.
            return loggerConfiguration.Sink(new AppCenterErrorLogSink(formatProvider), LogEventLevel.Error);
        }
    }
}
