/*
 * Reads the lights live characteristic and builds a global light state plus one state per
 * configured group. Both go through CreateLightLiveData, which chooses the auto mode from a NaN
 * intensity, picks the commanded or the feedback intensity, and turns a nonzero color into a
 * Color. HasAuto and GroupList must be set before execution, and each group's Index picks the
 * offsets that are read. The result completes requestTCS before a telemetry event is sent, and any
 * exception faults the task.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using TORMETO.Model.Ble.Unitouch.Models;
using TORMETO.Model.Ble.Unitouch.Requests.Extensions;
using TORMETO.Model.Ble.Unitouch.Responses;
using TORMETO.Model.Ble.Unitouch.Responses.Data;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.Model.Ble.Unitouch.Requests.Reads
{
    public class ReadLightsLiveDataRequest: BaseReadRequest<ReadLightsLiveDataResponse>
    {
        public System.Guid DeviceId { get; set; }
        /// <summary>
        /// Auto support of the global light only; each group uses its own HasAuto.
        /// </summary>
        public bool HasAuto { get; set; }
        public List<UnitouchDeviceLightGroupModel> GroupList { get; set; }
        readonly Stopwatch _stopwatch = new Stopwatch();

        public ReadLightsLiveDataRequest(BleRequestConfig requestConfig) : base(requestConfig)
        {
            
        }

        protected override void ExecuteRequest(TaskCompletionSource<ReadLightsLiveDataResponse> requestTCS)
        {
            Task.Run(async () =>
            {
                try
                {
                    _stopwatch.Restart();
                    var lightData = await RequestConfig.Connection.GetCharacteristic(RequestConfig.UuidProvider.LiveServiceLightsCharacteristicUuid).SafeReadAsync();
                    // Color is fixed at 0, so the global state has no color; only its intensity
                    // and auto mode reach the response.
                    var globalLight = CreateLightLiveData(new LightRawData
                    {
                        HasAuto = HasAuto,
                        Intensity = lightData.GetGlobalLightIntensity(),
                        IntensityFeedback = lightData.GetGlobalLightIntensityFeedback(),
                        Color = 0
                    });
                    // A null GroupList yields an empty list, not null.
                    var groupList = GroupList?.Select(g => CreateLightLiveData(new LightRawData
                    {
                        HasAuto = g.HasAuto,
                        Intensity = lightData.GetLightGroupIntensity(g.Index),
                        IntensityFeedback = lightData.GetLightGroupIntensityFeedback(g.Index),
                        Color = lightData.GetLightGroupColor(g.Index)
                    })).ToList() ?? new List<LightLiveData>();

                    requestTCS.SetResult(new ReadLightsLiveDataResponse
                    {
                        PayloadSize = lightData.Length,
                        GlobalIntensity = globalLight.Intensity,
                        GlobalAuto = globalLight.Auto,
                        GroupList = groupList
                    });

                    _stopwatch.Stop();
                    Tracker.TrackEvent(new BleReadTelemetryEvent(DeviceId, lightData.Length, _stopwatch.ElapsedMilliseconds));
                }
                catch (System.Exception e)
                {
                    requestTCS.SetException(e);
                }
            });
        }

        LightLiveData CreateLightLiveData(LightRawData rawData)
        {
            // Example: with auto support, a NaN intensity gives Auto and any number gives Off;
            // without auto support the result is Disabled whatever the value.
            var auto = rawData.HasAuto ? 
                float.IsNaN(rawData.Intensity) ? 
                    AutoModeEnum.Auto : 
                    AutoModeEnum.Off: 
                AutoModeEnum.Disabled;
            // In Auto the feedback value is used. A NaN source becomes 0, and other values are
            // rounded to the nearest integer with ties to even.
            var intensity = auto == AutoModeEnum.Auto
                ? float.IsNaN(rawData.IntensityFeedback) ? 0 : Convert.ToInt32(rawData.IntensityFeedback)
                : float.IsNaN(rawData.Intensity) ? 0 : Convert.ToInt32(rawData.Intensity);
            
            Color? color = null;
            // Zero is read as no color; any other value is taken as 32-bit ARGB, with alpha in the
            // top byte.
            if (rawData.Color != 0)
            {
                color = Color.FromArgb(rawData.Color);
            }

            return new LightLiveData
            {
                Intensity = intensity,
                Color = color,
                Auto = auto
            };
        }
        
        /// <summary>
        /// Bundles the four raw readings so global and group lights share one conversion.
        /// </summary>
        struct LightRawData
        {
            public bool HasAuto { get; set; }
            public float Intensity{ get; set; }
            public float IntensityFeedback { get; set; }
            public int Color { get; set; }
        }
    }
}
