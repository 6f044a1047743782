using TORMETO.Model.Ble.Unitouch.Models;
using TORMETO.Model.Ble.Unitouch.Requests.Extensions;
using TORMETO.Model.Ble.Unitouch.Responses;
using TORMETO.Model.Ble.Unitouch.Responses.Data;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Reads;

/// <summary>
///     Request to read all the blind related live data available.
/// </summary>
public class ReadBlindsLiveDataRequest : BaseReadRequest<ReadBlindsLiveDataResponse>
{
    /// <summary>
    ///     The device identifier
    /// </summary>
    public Guid DeviceId { get; set; }

    /// <summary>
    ///     Indicates if the blind device has auto.
    /// </summary>
    public bool HasAuto { get; set; }

    /// <summary>
    ///     Indicates if the blind device has rotation.
    /// </summary>
    public bool HasRotation { get; set; }

    /// <summary>
    ///     The list of blind groups configurations to read scanned from the device.
    /// </summary>
    public List<UnitouchDeviceBlindGroupModel> GroupList { get; set; }

    /// <summary>
    /// Restarted on every run; measures read plus parse time for telemetry.
    /// </summary>
    private readonly Stopwatch _stopwatch = new Stopwatch();

    // Inner struct to hold the raw data read from the device in between parsing
    private struct BlindRawData
    {
        /// <summary>
        /// HasAuto and HasRotation decide which of the raw floats are read as auto flags.
        /// </summary>
        public bool HasAuto { get; set; }
        /// <summary>
        /// When false, rotation auto is left disabled whatever the raw rotation value is.
        /// </summary>
        public bool HasRotation { get; set; }
        /// <summary>
        /// NaN here means level auto is active; otherwise it is the commanded level.
        /// </summary>
        public float Level { get; set; }
        /// <summary>
        /// Actual position reported by the panel, used in place of Level while auto is active.
        /// </summary>
        public float LevelFeedback { get; set; }
        /// <summary>
        /// NaN here means rotation auto is active, as with Level.
        /// </summary>
        public float Rotation { get; set; }
        /// <summary>
        /// Reported rotation, used while rotation auto is active.
        /// </summary>
        public float RotationFeedback { get; set; }
    }

    /// <summary>
    ///     Initializes the read blind live data request.
    /// </summary>
    /// <param name="requestConfig">The request configuration.</param>
    public ReadBlindsLiveDataRequest(BleRequestConfig requestConfig) : base(requestConfig)
    {
    }

    /// <inheritdoc />
    protected override void ExecuteRequest(TaskCompletionSource<ReadBlindsLiveDataResponse> requestTCS)
    {
        // Background execution; outcome only through requestTCS.
        Task.Run(async () =>
        {
            try
            {
                // Starts timing before the characteristic read so the radio time is included.
                _stopwatch.Restart();
                // Read all the characteristic raw data
                byte[] data = await RequestConfig.Connection
                    .GetCharacteristic(RequestConfig.UuidProvider.LiveServiceBlindsCharacteristicUuid)
                    .SafeReadAsync();
                // Parse the global raw data
                var globalLiveData = CreateBlindLiveData(new BlindRawData
                {
                    HasAuto = HasAuto,
                    HasRotation = HasRotation,
                    Level = data.GetGlobalBlindLevel(),
                    LevelFeedback = data.GetGlobalBlindLevelFeedback(),
                    Rotation = data.GetGlobalBlindRotation(),
                    RotationFeedback = data.GetGlobalBlindRotationFeedback()
                });
                // A null group list yields an empty list. A group has rotation unless it is
                // configured as RaiseAndLower only.
                var groupList = GroupList?
                    .Select(g => CreateBlindLiveData(new BlindRawData
                    {
                        HasAuto = g.HasAuto,
                        HasRotation = g.BlindConfiguration != BlindConfigurationEnum.None,
                        Level = data.GetBlindGroupLevel(g.Index),
                        LevelFeedback = data.GetBlindGroupLevelFeedback(g.Index),
                        Rotation = data.GetBlindGroupRotation(g.Index),
                        RotationFeedback = data.GetBlindGroupRotationFeedback(g.Index)
                    }))
                    .ToList() ?? [];
                // Set the TCS result
                requestTCS.SetResult(new ReadBlindsLiveDataResponse
                {
                    PayloadSize = data.Length,
                    GlobalLevel = globalLiveData.Level,
                    GlobalRotation = globalLiveData.Rotation,
                    GlobalLevelAuto = globalLiveData.LevelAuto,
                    GlobalRotationAuto = globalLiveData.RotationAuto,
                    GroupList = groupList,
                });
                // Stopped after the result is set, so the time covers parsing as well.
                _stopwatch.Stop();
                // Telemetry uses the payload length of the single blinds read.
                Tracker.TrackEvent(new BleReadTelemetryEvent(DeviceId, data.Length, _stopwatch.ElapsedMilliseconds));
            }
            catch (Exception e)
            {
                // Any read or parse failure fails the caller's task without tracking telemetry.
                requestTCS.SetException(e);
            }
        });
    }

    /// <summary>
    ///     Creates a blind live data from the raw data.
    /// </summary>
    /// <param name="rawData">The raw data.</param>
    /// <returns>The BlindLiveData.</returns>
    private BlindLiveData CreateBlindLiveData(BlindRawData rawData)
    {
        // Calculate the auto modes
        AutoModeEnum levelAuto = AutoModeEnum.Disabled;
        // Both modes stay Disabled unless the blind reports auto support.
        AutoModeEnum rotationAuto = AutoModeEnum.Disabled;
        // Without auto support a NaN level is not read as auto; it falls through and becomes level
        // 0.
        if (rawData.HasAuto)
        {
            // Rotation auto is derived only when the blind can rotate.
            if (rawData.HasRotation)
            {
                // A NaN commanded value is how the panel marks auto as active.
                levelAuto = float.IsNaN(rawData.Level) ? AutoModeEnum.Auto : AutoModeEnum.Off;
                // Rotation auto is independent of level auto; either can be active alone.
                rotationAuto = float.IsNaN(rawData.Rotation) ? AutoModeEnum.Auto : AutoModeEnum.Off;
            }
            else
            {
                // A blind without rotation keeps rotationAuto Disabled.
                levelAuto = float.IsNaN(rawData.Level) ? AutoModeEnum.Auto : AutoModeEnum.Off;
            }
        }
        // Calculate the level and rotation, using the feedback values while in auto
        int level = levelAuto == AutoModeEnum.Auto
            ? float.IsNaN(rawData.LevelFeedback) ? 0 : Convert.ToInt32(rawData.LevelFeedback)
            : float.IsNaN(rawData.Level) ? 0 : Convert.ToInt32(rawData.Level);
        // In auto the reported feedback is shown; otherwise the commanded value is shown. A NaN in
        // the chosen source becomes 0, and fractions are rounded by Convert.ToInt32, for example
        // 42.5 becomes 42.
        int rotation = rotationAuto == AutoModeEnum.Auto
            ? float.IsNaN(rawData.RotationFeedback) ? 0 : Convert.ToInt32(rawData.RotationFeedback)
            : float.IsNaN(rawData.Rotation) ? 0 : Convert.ToInt32(rawData.Rotation);
        // Create the blind live data with the calculated values
        return new BlindLiveData
        {
            Level = ReverseTranslationValue(level),
            Rotation = rotation,
            LevelAuto = levelAuto,
            RotationAuto = rotationAuto,
        };
    }

    /// <summary>
    ///     Reverses the translation value.
    /// </summary>
    /// <param name="translationValue">The translation value.</param>
    /// <returns>The reversed translation value.</returns>
    private int ReverseTranslationValue(int translationValue)
    {
        // Our firmware expects a blind value config of 0 as closed and 100 as open, meaning, this request uses this to send a value where 100 is closed
        // and 0 is open, we need to reverse the value to match our user expectations
        return 100 - translationValue;
    }
}
