/*
 * Reads the global live characteristic on the thread pool and decodes it into a
 * ReadGlobalLiveDataResponse: scene bits, EcoVue level, CO2, humidity, HVAC mode, temperatures and
 * fan state. The fan is decoded only when HasFan is set. FanHasAuto and FanIsAnalog choose how
 * auto mode is detected and how the speed is shifted, so the caller must set them before
 * execution. The result completes requestTCS, then a telemetry event records payload size and
 * elapsed time, and an exception faults the task.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Requests.Extensions;
using TORMETO.Model.Ble.Unitouch.Responses;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.Model.Ble.Unitouch.Requests.Reads
{
    public class ReadGlobalLiveDataRequest :BaseReadRequest<ReadGlobalLiveDataResponse>
    {
        public System.Guid DeviceId { get; set; }
        public bool HasFan { get; set; }
        public bool FanIsAnalog { get; set; }
        public bool FanHasAuto { get; set; }

        readonly Stopwatch _stopwatch = new Stopwatch();

        public ReadGlobalLiveDataRequest(BleRequestConfig requestConfig) : base(requestConfig)
        {
            
        }

        protected override void ExecuteRequest(TaskCompletionSource<ReadGlobalLiveDataResponse> requestTCS)
        {
            Task.Run(async () =>
            {
                try
                {
                    _stopwatch.Restart();
                    var globalData = await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.LiveServiceGlobalCharacteristicUuid)
                        .SafeReadAsync();

                    // Each bit of the 32-bit value becomes one BitArray entry, lowest bit first; a
                    // value of 5 marks scenes 0 and 2 active.
                    var activeScenes = new BitArray(BitConverter.GetBytes(globalData.GetActiveScenes()));

                    var ecovueValue = Convert.ToInt32(globalData.GetEcovue());
                    // Values above 5 are clamped to 5, so a raw byte of 9 becomes 5; a byte cannot
                    // be negative.
                    var ecovue = (EcoVueEnum)(ecovueValue < 5 ? ecovueValue : 5);
                    var co2 = Convert.ToInt32(globalData.GetCO2());
                    var humidity = Convert.ToInt32(globalData.GetHumidity());
                    var hvacMode = (HVACModeEnum)Convert.ToInt32(globalData.GetHVACMode());

                    //Some device sand ECOfactor doesn't exist - should be NaN but is 0 (which is bad)
                    var ambientTemperature = globalData.GetAmbientTemperature();
                    var temperature = float.IsNaN(ambientTemperature) ? 0 : Convert.ToDouble(ambientTemperature);
 
                    //Some device sand ECOfactor doesn't exist - should be NaN but is 0 (which is bad)
                    var tempSetpoint = globalData.GetTemperatureSetpoint();
                    var setpoint = float.IsNaN(tempSetpoint) ? 0 : Convert.ToDouble(tempSetpoint);

                    var fanSpeed = 0;
                    var fanSpeedAutoMode = AutoModeEnum.Disabled;
                    if (HasFan)
                    {
                        var fanSpeedValue = globalData.GetFanSpeed();
                        // Without auto support the mode is Disabled. With auto support, an analog
                        // fan is in Auto when its speed is NaN, a stepped fan is in Auto when its
                        // speed is exactly 1, and otherwise the mode is Off.
                        fanSpeedAutoMode = FanHasAuto
                            ? (FanIsAnalog && float.IsNaN(fanSpeedValue)) || (!FanIsAnalog && fanSpeedValue == 1) ? AutoModeEnum.Auto : AutoModeEnum.Off
                            : AutoModeEnum.Disabled;

                        //Some device sand ECOfactor doesn't exist - should be NaN but is 0 (which is bad)
                        if (fanSpeedAutoMode == AutoModeEnum.Auto)
                        {
                            // In Auto, the reported speed comes from the feedback field rather
                            // than the commanded value.
                            var fanSpeedFeedback = globalData.GetFanSpeedFeedback();
                            fanSpeed = float.IsNaN(fanSpeedFeedback) ? 0 : Convert.ToInt32(fanSpeedFeedback);
                        }
                        else
                        {
                            // Convert.ToInt32 rounds a float to the nearest integer with ties to
                            // even, so 2.5 gives 2 and 3.5 gives 4.
                            fanSpeed = float.IsNaN(fanSpeedValue) ? 0 : Convert.ToInt32(fanSpeedValue);
                        }

                        //Fan from device doesn't have 0,1 value. 0 should represent auto, 1 should be off
                        if (!FanIsAnalog && fanSpeed > 0) {
                            // Example: a stepped value of 5 becomes 3, while 0 is left unchanged
                            // by the guard.
                            fanSpeed = fanSpeed - 2;
                        }
                    }

                    var result = new ReadGlobalLiveDataResponse
                    {
                        PayloadSize = globalData.Length,
                        ActiveScenes = activeScenes,
                        Ecovue = ecovue,
                        CO2 = co2,
                        Humidity = humidity,
                        HVACMode = hvacMode,
                        Temperature = temperature,
                        Setpoint = setpoint,
                        FanSpeed = fanSpeed,
                        FanSpeedAuto = fanSpeedAutoMode
                    };
                    // The caller's task completes before the stopwatch stops and telemetry is
                    // sent.
                    requestTCS.SetResult(result);
                    _stopwatch.Stop();
                    Tracker.TrackEvent(new BleReadTelemetryEvent(DeviceId, globalData.Length, _stopwatch.ElapsedMilliseconds));
                }
                catch (System.Exception e)
                {
                    requestTCS.SetException(e);
                }
            });
        }
    }
}
