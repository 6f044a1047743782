/*
 * Logging contract taking the message as a delegate, with an optional exception and format
 * arguments.
 */
using System;

namespace TORMETO.Model.Shared.Logging
{
    public interface ILog
    {
        bool Log(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
    }
}
