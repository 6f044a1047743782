/*
 * Adapts the logging abstraction to Serilog: GetLogger returns a delegate that translates each
 * level through ToLogEventLevel, and the two context methods push a property onto Serilog's
 * ambient LogContext that stays until the returned handle is disposed.
 */
using System;
using Serilog;
using Serilog.Context;
using Serilog.Core;
using Serilog.Events;

namespace TORMETO.Model.Shared.Logging.LogProviders
{
    /// <summary>
    /// Hands each message on to Serilog's global logger (Log.Logger, read at each call), with the
    /// logger's name as SourceContext. A null message only asks whether the level is enabled.
    /// </summary>
    internal class SerilogLogProvider : ILogProvider
    {
        public Logger GetLogger(string name)
        {
            return (logLevel, messageFunc, exception, formatParameters) =>
            {
                var logger = Log.Logger.ForContext(Constants.SourceContextPropertyName, name);
                var level = ToLogEventLevel(logLevel);
                if (messageFunc == null)
                {
                    return logger.IsEnabled(level);
                }
                // The message is passed as a Serilog message template with formatParameters as its
                // property values, so braces in it are read as template holes.
                logger.Write(level, exception, messageFunc(), formatParameters);
                // True is returned after any write, even when the level filter drops the event.
                return true;
            };
        }

        public IDisposable OpenNestedContext(string message)
        {
            // Nested context always goes under the fixed property name NDC.
            return LogContext.PushProperty("NDC", message);
        }

        public IDisposable OpenMappedContext(string key, string value)
        {
            return LogContext.PushProperty(key, value);
        }

        private static LogEventLevel ToLogEventLevel(LogLevel logLevel)
        {
            switch (logLevel)
            {
                // Trace becomes Serilog's Verbose.
                case LogLevel.Trace:
                    return LogEventLevel.Verbose;
                case LogLevel.Debug:
                    return LogEventLevel.Debug;
                case LogLevel.Info:
                    return LogEventLevel.Information;
                case LogLevel.Warn:
                    return LogEventLevel.Warning;
                case LogLevel.Error:
                    return LogEventLevel.Error;
                // Any level not listed above becomes Fatal.
                default:
                    return LogEventLevel.Fatal;
            }
        }
    }
}
