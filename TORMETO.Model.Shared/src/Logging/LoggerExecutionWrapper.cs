/*
 * Wraps a provider's Logger delegate as an ILog; Log passes every argument straight through.
 */
using System;

namespace TORMETO.Model.Shared.Logging
{
    /// <summary>
    /// The ILog over a provider's Logger delegate.
    /// </summary>
    internal class LoggerExecutionWrapper : ILog
    {
        private readonly Logger _logger;

        public LoggerExecutionWrapper(Logger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// With the Serilog provider, a null messageFunc only asks whether the level is enabled.
        /// </summary>
        public bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
        {
            return _logger(logLevel, messageFunc, exception, formatParameters);
        }
    }
}
