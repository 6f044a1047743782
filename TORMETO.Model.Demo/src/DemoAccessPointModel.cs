/*
 * Holds the identity, signal strength, name, configuration revision, section, favorite choice and
 * passcode flag of one access point, and turns it into a device model through DemoDeviceFactory.
 * Only RSSI and Favorite raise change notifications, through SetProperty.
 */
using TORMETO.Model.Demo;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Enums;
using System;

namespace TORMETO.Model.Demo
{
    public class DemoAccessPointModel : TORMETO.Shared.ObservableObject, IAccessPointModel
    {
        public Guid Id { get; set; }
        public string Mac { get; set; }
        private int _rssi;
        public int RSSI
        {
            get => _rssi;
            set => SetProperty(ref _rssi, value);
        }
        public string Name { get; set; }
        public int ConfigurationRevision { get; set; }
        public DeviceSectionEnum DeviceSection { get; set; }
        private FavoriteEnum _favorite;
        public FavoriteEnum Favorite
        {
            get => _favorite;
            set => SetProperty(ref _favorite, value);
        }

        public bool RequiresPasscode { get; set; }
        /// <summary>
        /// Copies only Id, Name, ConfigurationRevision and DeviceSection. Mac, RSSI, Favorite and
        /// RequiresPasscode keep their current values, and none of the copied properties raise
        /// change notifications.
        /// </summary>
        public void UpdateAccessPoint(IAccessPointModel accessPoint)
        {
            Id = accessPoint.Id;
            Name = accessPoint.Name;
            ConfigurationRevision = accessPoint.ConfigurationRevision;
            DeviceSection = accessPoint.DeviceSection;
        }
        public IDeviceModel CreateDeviceFromAccessPoint()
        {
            return DemoDeviceFactory.CreateDemoDevice(this);
        }
        /// <summary>
        /// Builds the same device as the parameterless overload and does not read the
        /// configuration.
        /// </summary>
        public IDeviceModel CreateDeviceFromAccessPoint(IDeviceConfigurationModel deviceConfigurationModel)
        {
            return CreateDeviceFromAccessPoint();
        }
    }
}
