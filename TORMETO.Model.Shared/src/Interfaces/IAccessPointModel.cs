/*
 * A contract for a discovered access point that supports property-change notification. It exposes
 * an identity, signal strength, name, configuration revision, favourite state and section. It can
 * copy values from another access point and build a device model, with or without a supplied
 * configuration.
 */
using System;
using System.ComponentModel;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces
{
    public interface IAccessPointModel : INotifyPropertyChanged
    {
        Guid Id { get; set; }

        int RSSI { get; set; }

        string Name { get; set; }

        int ConfigurationRevision { get; set; }

        FavoriteEnum Favorite { get; set; }

        DeviceSectionEnum DeviceSection { get; set; }

        void UpdateAccessPoint(IAccessPointModel accessPoint);

        IDeviceModel CreateDeviceFromAccessPoint();

        IDeviceModel CreateDeviceFromAccessPoint(IDeviceConfigurationModel deviceConfigurationModel);

        /// <summary>
        /// A default interface implementation: implementers that don't provide their own report
        /// false and ignore writes.
        /// </summary>
        bool RequiresPasscode { get => false; set { } }
    }
}
