/*
 * Contract for a device that raises property-change notifications. It exposes the device's
 * identity, signal strength, EcoVue value and section order, along with separate models for
 * temperature, global and grouped lights, fan, global and grouped blinds, scenes and custom
 * actions. ConnectAsync returns the device's configuration and DisconnectAsync ends the
 * connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces
{
    public interface IDeviceModel : INotifyPropertyChanged
    {
        Guid DeviceId { get; }
        int RSSI { get; }
        string Name { get; }
        EcoVueEnum EcoVue { get; }
        IList<DeviceSectionEnum> OrderedDeviceSections { get; }

        IDeviceTemperatureModel Temperature { get; }
        IDeviceGlobalLightsModel GlobalLights { get; }
        IEnumerable<IDeviceLightGroupModel> LightGroups { get; }
        IDeviceFanModel Fan { get; }
        IDeviceGlobalBlindsModel GlobalBlinds { get; }
        IEnumerable<IDeviceBlindGroupModel> BlindGroups { get; }
        IEnumerable<IDeviceSceneModel> Scenes { get; }
        IEnumerable<IDeviceCustomActionModel> CustomActions { get; }

        /// <summary>
        /// The callback, passcode and token are all optional; the callback receives a reason when a
        /// transient disconnection occurs.
        /// </summary>
        Task<IDeviceConfigurationModel> ConnectAsync(Action<DisconnectionReasonEnum> transientDisconnectionCallback = null, string passcode = null, CancellationToken cancellationToken = default);
        Task DisconnectAsync();

        Task ApplyPreferenceAsync(PreferenceModel preference, CancellationToken cancellationToken = default);
    }
}
