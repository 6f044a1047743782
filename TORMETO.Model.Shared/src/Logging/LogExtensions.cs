/*
 * Shorthand on ILog that wraps a fixed message in a delegate and logs it at Trace, Debug or Error.
 */
using System;

namespace TORMETO.Model.Shared.Logging
{
    public static class LogExtensions
    {
        public static void Trace(this ILog logger, string message)
        {
            logger.Log(LogLevel.Trace, () => message);
        }

        public static void Debug(this ILog logger, string message)
        {
            logger.Log(LogLevel.Debug, () => message);
        }

        /// <summary>
        /// The exception travels beside the message.
        /// </summary>
        public static void ErrorException(this ILog logger, string message, Exception exception)
        {
            logger.Log(LogLevel.Error, () => message, exception);
        }
    }
}
