using TORMETO.Model.Shared.Logging.LogProviders;

namespace TORMETO.Model.Shared.Logging
{
    /// <summary>
    /// Hands out named loggers. Every logger writes to Serilog's global logger, which the app
    /// configures when it starts (MainActivity).
    /// </summary>
    public static class LogProvider
    {
        private static readonly ILogProvider CurrentLogProvider = new SerilogLogProvider();

        /// <summary>
        /// A logger named after T's full name.
        /// </summary>
        public static ILog For<T>()
        {
            return new LoggerExecutionWrapper(CurrentLogProvider.GetLogger(typeof(T).FullName));
        }
    }
}
