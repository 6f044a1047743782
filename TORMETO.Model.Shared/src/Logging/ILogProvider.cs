/*
 * Hands out Logger delegates by name and opens nested or key-value contexts returned as
 * IDisposable.
 */
using System;

namespace TORMETO.Model.Shared.Logging
{
    public interface ILogProvider
    {
        Logger GetLogger(string name);
        IDisposable OpenNestedContext(string message);
        IDisposable OpenMappedContext(string key, string value);
    }
}
