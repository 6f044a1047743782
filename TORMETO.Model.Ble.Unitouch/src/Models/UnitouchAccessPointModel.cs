/*
 * Wraps a discovered Bluetooth LE device handle together with the values shown for it before
 * connecting, and builds a UnitouchDeviceModel from that handle on request. RSSI, Name and
 * Favorite go through ObservableObject.SetProperty so bound views receive change notifications,
 * while Id, ConfigurationRevision and DeviceSection are plain properties.
 */
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using System;
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Model.Ble.Unitouch.Models
{
    public class UnitouchAccessPointModel : ObservableObject, IAccessPointModel
    {
        private int _rssi;
        private string _name;
        private FavoriteEnum _favorite;

        private BleDeviceBase _deviceBase;
        public Guid Id { get; set; }
        public int RSSI
        {
            get => _rssi;
            set => SetProperty(ref _rssi, value);
        }
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        public int ConfigurationRevision { get; set; }
        public FavoriteEnum Favorite
        {
            get => _favorite;
            set => SetProperty(ref _favorite, value);
        }
        public DeviceSectionEnum DeviceSection { get; set; }
        /// <summary>
        /// Passed to every device this model creates, so replacing it before calling either
        /// CreateDeviceFromAccessPoint changes the provider the device receives.
        /// </summary>
        public IUuidProvider UuidProvider { get; set; } = new UnitouchV1UuidProvider();

        public UnitouchAccessPointModel(BleDeviceBase deviceBase)
        {
            _deviceBase = deviceBase;
        }

        /// <summary>
        /// Copies identity and configuration from another access point, while RSSI, Favorite and
        /// UuidProvider keep their current values. The device handle is replaced only when the
        /// source is also a UnitouchAccessPointModel, so other implementations leave the existing
        /// handle in place.
        /// </summary>
        public void UpdateAccessPoint(IAccessPointModel accessPoint)
        {
            Id = accessPoint.Id;
            Name = accessPoint.Name;
            ConfigurationRevision = accessPoint.ConfigurationRevision;
            DeviceSection = accessPoint.DeviceSection;
            if (accessPoint is UnitouchAccessPointModel unitouchAccessPointModel)
            {
                _deviceBase = unitouchAccessPointModel._deviceBase;
            }
        }
        public IDeviceModel CreateDeviceFromAccessPoint() => new UnitouchDeviceModel(_deviceBase, Name, ConfigurationRevision, DeviceSection, RSSI, UuidProvider);
        /// <summary>
        /// Passes the configuration model in place of this model's Name, ConfigurationRevision and
        /// DeviceSection, still adding the current RSSI and UuidProvider.
        /// </summary>
        public IDeviceModel CreateDeviceFromAccessPoint(IDeviceConfigurationModel deviceConfigurationModel) => new UnitouchDeviceModel(_deviceBase, deviceConfigurationModel, RSSI, UuidProvider);
    }
}
