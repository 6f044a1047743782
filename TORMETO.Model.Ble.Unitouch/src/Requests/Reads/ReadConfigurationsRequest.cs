using TORMETO.Model.Ble.Unitouch.ProtocolBuffer.Configurations;
using TORMETO.Model.Ble.Unitouch.Requests.Extensions;
using TORMETO.Model.Ble.Unitouch.Responses;
using TORMETO.Model.Shared.Configurations;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests.Reads;

/// <summary>
///     Request to read all the device configurations available.
/// </summary>
public class ReadConfigurationsRequest : BaseReadRequest<ReadConfigurationsResponse>
{
    /// <summary>
    ///     The device identifier
    /// </summary>
    public Guid DeviceId { get; set; }

    /// <summary>
    ///     Indicates if the configurations should include custom actions.
    /// </summary>
    /// <value><c>true</c> if include custom actions; otherwise, <c>false</c>.</value>
    public bool IncludeCustomActions { get; set; }

    /// <summary>
    /// Restarted per run; covers all four configuration reads.
    /// </summary>
    private readonly Stopwatch _stopwatch = new Stopwatch();

    /// <summary>
    ///     Internal data structure for the global configurations.
    /// </summary>
    private struct GlobalConfigurations
    {
        /// <summary>
        /// Length of the global characteristic only; group and action payloads are not counted.
        /// </summary>
        public int PayloadSize { get; set; }
        /// <summary>
        /// One model per area, built together from a single parsed global entity.
        /// </summary>
        public ITemperatureConfigurationModel TemperatureConfiguration { get; set; }
        /// <summary>
        /// Built from the global light flags in the same entity.
        /// </summary>
        public ILightConfigurationModel LightConfiguration { get; set; }
        /// <summary>
        /// Fan step count and auto support from the global entity.
        /// </summary>
        public IFanConfigurationModel FanConfiguration { get; set; }
        /// <summary>
        /// Global blind layout and control scheme.
        /// </summary>
        public IBlindConfigurationModel BlindConfiguration { get; set; }
    }

    /// <summary>
    ///     Initializes the read configurations request.
    /// </summary>
    /// <param name="requestConfig">The request configuration.</param>
    public ReadConfigurationsRequest(BleRequestConfig requestConfig) : base(requestConfig)
    {
    }

    /// <inheritdoc />
    protected override void ExecuteRequest(TaskCompletionSource<ReadConfigurationsResponse> requestTCS)
    {
        // Background execution; all four reads run one after another, and any failure fails the
        // whole request.
        Task.Run(async () =>
        {
            try
            {
                // Timing spans every sequential read and parse below.
                _stopwatch.Restart();
                // Read the global base configurations
                var globalConfigurations = await ReadParseGlobalConfigurationAsync();
                // Read the light groups configurations
                var lightGroupConfigurations = await ReadParseLightGroupsConfigurationAsync();
                // Read the blind groups configurations
                var blindGroupConfigurations = await ReadParseBlindGroupsConfigurationAsync();
                // Read the custom actions configurations
                var customActionConfigurations = IncludeCustomActions
                    ? await ReadParseCustomActionsConfigurationAsync()
                    : null;
                // Set the TCS result
                requestTCS.SetResult(new ReadConfigurationsResponse
                {
                    PayloadSize = globalConfigurations.PayloadSize,
                    TemperatureConfiguration = globalConfigurations.TemperatureConfiguration,
                    LightConfiguration = globalConfigurations.LightConfiguration,
                    FanConfiguration = globalConfigurations.FanConfiguration,
                    BlindConfiguration = globalConfigurations.BlindConfiguration,
                    LightGroupConfigurations = lightGroupConfigurations,
                    BlindGroupConfigurations = blindGroupConfigurations,
                    CustomActionConfigurations = customActionConfigurations,
                });
                // Stopped after setting the result so the whole read and build is measured.
                _stopwatch.Stop();
                // Reports only the global payload size, while the elapsed time includes the group
                // and action reads.
                Tracker.TrackEvent(new BleReadTelemetryEvent(DeviceId, globalConfigurations.PayloadSize, _stopwatch.ElapsedMilliseconds));
            }
            catch (Exception e)
            {
                // A failure in any one read discards the partial results and fails the caller's
                // task.
                requestTCS.SetException(e);
            }
        });
    }

    /// <summary>
    ///     Reads the global configuration asynchronous.
    /// </summary>
    /// <returns>The global configuration.</returns>
    private async Task<GlobalConfigurations> ReadParseGlobalConfigurationAsync()
    {
        // Read all the characteristic raw data
        byte[] data = await RequestConfig.Connection
            .GetCharacteristic(RequestConfig.UuidProvider.ConfigServiceGlobalCharacteristicUuid)
            .SafeReadAsync();
        // Parse the protobuffer data
        GlobalConfigurationParser parser = new GlobalConfigurationParser();
        // Protobuf decoding of the global characteristic; the models below copy fields from it as
        // they are.
        GlobalConfigurationEntity result = parser.Parse(data);
        // Create the configuration objects from the protobuffer data
        return new GlobalConfigurations
        {
            PayloadSize = data.Length,
            TemperatureConfiguration = new TemperatureConfigurationModel
            {
                TemperatureUnit = result.TemperatureUnit,
                MinimumSetpoint = result.TemperatureMinimumSetpoint,
                MaximumSetpoint = result.TemperatureMaximumSetpoint,
                SetpointStep = result.TemperatureSetpointStep,
                DisplayPrecision = result.TemperatureDisplayPrecision,
                IsTemperatureRelative =
                    result.TemperatureSetpointMode == TORMETO.Shared.Enums.TemperatureSetpointModeEnum.Relative,
                HasAmbientTemperature = result.HasAmbientTemperature,
                HasHumidity = result.HasHumidity,
                HasCO2 = result.HasCO2,
            },
            LightConfiguration = new LightConfigurationModel
            {
                ShouldDisplayGlobalLightControls = result.HasGlobalLightControls,
                ControlScheme = result.GlobalLightControlScheme,
            },
            FanConfiguration = new FanConfigurationModel
            {
                StepCount = result.FanStepCount,
                HasAuto = result.FanHasAuto,
            },
            BlindConfiguration = new BlindConfigurationModel
            {
                BlindConfiguration = result.BlindConfiguration,
                ControlScheme = result.GlobalBlindControlScheme,
            },
        };
    }

    /// <summary>
    ///     Reads the light groups configuration asynchronous.
    /// </summary>
    /// <returns>The light groups configuration.</returns>
    private async Task<IList<ILightGroupConfigurationModel>> ReadParseLightGroupsConfigurationAsync()
    {
        // Read all the characteristic raw data
        byte[] data = await RequestConfig.Connection
            .GetCharacteristic(RequestConfig.UuidProvider.ConfigServiceLightsCharacteristicUuid)
            .SafeReadAsync();
        // Parse the protobuffer data
        LightConfigurationParser parser = new LightConfigurationParser();
        // One entity per light group; Index comes from the entity and is used as the group index
        // for the group requests.
        IList<LightConfigurationEntity> result = parser.Parse(data);
        // Create the configuration objects from the protobuffer data
        return result.Select(lce => new LightGroupConfigurationModel
        {
            Index = lce.Index,
            IsEnabled = lce.Enabled,
            Name = lce.DisplayName,
            Configuration = lce.LightConfiguration,
            HasAuto = lce.HasAuto,
            MinCCT = lce.MinCCT,
            MaxCCT = lce.MaxCCT,
        }).ToList<ILightGroupConfigurationModel>();
    }

    /// <summary>
    ///     Reads the blinds configuration asynchronous.
    /// </summary>
    /// <returns>The blinds configuration.</returns>
    private async Task<IList<IBlindGroupConfigurationModel>> ReadParseBlindGroupsConfigurationAsync()
    {
        // Read all the characteristic raw data
        byte[] data = await RequestConfig.Connection
            .GetCharacteristic(RequestConfig.UuidProvider.ConfigServiceBlindsCharacteristicUuid)
            .SafeReadAsync();
        // Parse the protobuffer data
        BlindConfigurationParser parser = new BlindConfigurationParser();
        // One entity per blind group; its index and configuration feed the blind live data reads.
        IList<BlindConfigurationEntity> result = parser.Parse(data);
        // Create the configuration objects from the protobuffer data
        return result.Select(bce => new BlindGroupConfigurationModel
        {
            Index = bce.Index,
            IsEnabled = bce.Enabled,
            Name = bce.DisplayName,
            BlindConfiguration = bce.BlindConfiguration,
            HasAuto = bce.HasAuto,
        }).ToList<IBlindGroupConfigurationModel>();
    }

    /// <summary>
    ///     Reads the custom actions configuration asynchronous.
    /// </summary>
    /// <returns>The custom actions configuration.</returns>
    private async Task<IList<ICustomActionConfigurationModel>> ReadParseCustomActionsConfigurationAsync()
    {
        // Read all the characteristic raw data
        byte[] data = await RequestConfig.Connection
            .GetCharacteristic(RequestConfig.UuidProvider.ConfigServiceActionsCharacteristicUuid)
            .SafeReadAsync();
        // Parse the protobuffer data
        ActionConfigurationParser parser = new ActionConfigurationParser();
        // Read only when IncludeCustomActions is set; otherwise the response holds null rather
        // than an empty list.
        IList<ActionConfigurationEntity> result = parser.Parse(data);
        // Create the configuration objects from the protobuffer data
        return result.Select(ace => new CustomActionConfigurationModel
        {
            Index = ace.Index,
            IsEnabled = ace.Enabled,
            Name = ace.DisplayName,
        }).ToList<ICustomActionConfigurationModel>();
    }
}
