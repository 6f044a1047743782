/*
 * Delegate with the same signature as ILog.Log.
 */
using System;

namespace TORMETO.Model.Shared.Logging
{
    public delegate bool Logger(LogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
}
