// Stand-in for ZalviRen.Foundation.Droid's debug console log sink: it hands on to Serilog.Sinks.Debug, which writes to
// the attached debugger's output as the Android one writes to its log.
using Serilog;
using Serilog.Configuration;
using Serilog.Events;

namespace ZalviRen.Foundation.Droid
{
    public static class DebugConsoleLogSinkExtensions
    {
        public static LoggerConfiguration DebugConsoleLogSink(this LoggerSinkConfiguration sinkConfiguration, LogEventLevel restrictedToMinimumLevel, string outputTemplate) =>
            sinkConfiguration.Debug(restrictedToMinimumLevel, outputTemplate);
    }
}
