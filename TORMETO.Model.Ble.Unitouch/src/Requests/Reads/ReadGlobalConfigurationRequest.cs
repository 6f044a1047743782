/*
 * Reads the global configuration characteristic once and turns it into a
 * ReadGlobalConfigurationResponse. ExecuteRequest starts the work on the thread pool and returns
 * at once. ReadParseGlobalConfigurationAsync reads the bytes, runs GlobalConfigurationParser over
 * them and maps the parsed fields into temperature and fan models held in a private struct. The
 * result completes the caller's TaskCompletionSource, and then the payload size and elapsed time
 * go out as a telemetry event. An exception during the read or the parse faults the task instead.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Models;
using TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations;
using TORMETO.Model.Ble.Unitouch.Requests.Extensions;
using TORMETO.Model.Ble.Unitouch.Responses;
using TORMETO.Model.Shared.Configurations;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.Model.Ble.Unitouch.Requests.Reads
{
    public class ReadGlobalConfigurationRequest:BaseReadRequest<ReadGlobalConfigurationResponse>
    {
        /// <summary>
        /// Only tags the telemetry event; it plays no part in the read.
        /// </summary>
        public System.Guid DeviceId { get; set; }

        /// <summary>
        /// Instance field, so a request object run twice is restarted each time rather than
        /// accumulating time.
        /// </summary>
        readonly Stopwatch _stopwatch = new Stopwatch();

        public ReadGlobalConfigurationRequest(BleRequestConfig requestConfig) : base(requestConfig)
        {
        }

        protected override void ExecuteRequest(TaskCompletionSource<ReadGlobalConfigurationResponse> requestTCS)
        {
            // ExecuteRequest never waits, so the caller sees success or failure only through
            // requestTCS.
            Task.Run(async () =>
            {
                try
                {
                    _stopwatch.Restart();
                    var result = await ReadParseGlobalConfigurationAsync();
                    
                    requestTCS.SetResult(new ReadGlobalConfigurationResponse
                    {
                        PayloadSize = result.PayloadSize,
                        TemperatureConfiguration = result.TemperatureConfiguration,
                        FanConfiguration = result.FanConfiguration
                    });

                    // Stopped after SetResult, so the measured time covers the read, the parse and
                    // the result hand-off.
                    _stopwatch.Stop();
                    Tracker.TrackEvent(new BleReadTelemetryEvent(DeviceId, result.PayloadSize, _stopwatch.ElapsedMilliseconds));
                }
                catch (System.Exception e)
                {
                    requestTCS.SetException(e);
                }
            });
        }

        async Task<GlobalConfigurations> ReadParseGlobalConfigurationAsync()
        {
            var globalData = await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.ConfigServiceGlobalCharacteristicUuid).SafeReadAsync();

            var globalConfigurationParser = new GlobalConfigurationParser();
            var parsedGlobalConfiguration = globalConfigurationParser.Parse(globalData);

            // PayloadSize is the byte count after SafeReadAsync, which on Android drops the
            // leading length byte. IsTemperatureRelative is true only for the Relative setpoint
            // mode, and every other mode maps to false.
            return new GlobalConfigurations
            {
                PayloadSize = globalData.Length,
                TemperatureConfiguration = new TemperatureConfigurationModel
                {
                    TemperatureUnit = parsedGlobalConfiguration.TemperatureUnit,
                    MinimumSetpoint = parsedGlobalConfiguration.TemperatureMinimumSetpoint,
                    MaximumSetpoint = parsedGlobalConfiguration.TemperatureMaximumSetpoint,
                    SetpointStep = parsedGlobalConfiguration.TemperatureSetpointStep,
                    DisplayPrecision = parsedGlobalConfiguration.TemperatureDisplayPrecision,
                    IsTemperatureRelative =
                        parsedGlobalConfiguration.TemperatureSetpointMode == TORMETO.Shared.Enums.TemperatureSetpointModeEnum.Relative,
                    HasAmbientTemperature = parsedGlobalConfiguration.HasAmbientTemperature,
                    HasHumidity = parsedGlobalConfiguration.HasHumidity,
                    HasCO2 = parsedGlobalConfiguration.HasCO2
                },
                FanConfiguration = new FanConfigurationModel
                {
                    StepCount = parsedGlobalConfiguration.FanStepCount,
                    HasAuto = parsedGlobalConfiguration.FanHasAuto
                }
            };
        }

        /// <summary>
        /// Private carrier between the parse step and the response, keeping the payload size next
        /// to the two models.
        /// </summary>
        struct GlobalConfigurations
        {
            public int PayloadSize { get; set; }
            public TORMETO.Model.Shared.Interfaces.Configurations.ITemperatureConfigurationModel TemperatureConfiguration { get; set; }
            public TORMETO.Model.Shared.Interfaces.Configurations.IFanConfigurationModel FanConfiguration { get; set; }
        }
    }
}
