// Stand-in for Serilog.Sinks.RollingFileAlternate: *.log files in the log directory, a new one each day and each
// time one reaches the size limit, none deleted; it hands on to Serilog.Sinks.File.
using System;
using System.IO;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;

namespace Serilog.Sinks.RollingFileAlternate
{
    public static class RollingFileAlternateExtensions
    {
        public static LoggerConfiguration RollingFileAlternate(this LoggerSinkConfiguration configuration, string logDirectory, LogEventLevel minimumLevel,
            string outputTemplate, IFormatProvider formatProvider, long? fileSizeLimitBytes) =>
            configuration.File(Path.Combine(logDirectory, "log-.log"), minimumLevel, outputTemplate, formatProvider, fileSizeLimitBytes,
                rollingInterval: RollingInterval.Day, rollOnFileSizeLimit: true, retainedFileCountLimit: null);
    }
}
