/*
 * An access point model for a device shown as out of range. Its RSSI starts at OUT_OF_RANGE_RSSI,
 * it can take identity details from another access point, and it refuses to build a device model.
 * Only Favorite goes through SetProperty; the rest are plain auto-properties. RequiresPasscode
 * falls back to the interface default of false.
 */
using System;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared
{
    public class OutOfRangeAccessPointModel : ObservableObject, IAccessPointModel
    {
        #region Constants
        /// <summary>
        /// The RSSI value every new instance starts with.
        /// </summary>
        public const int OUT_OF_RANGE_RSSI = -121;
        #endregion

        #region Properties

        public Guid Id { get; set; }

        public string Mac { get; set; }

        public string Name { get; set; }

        public int ConfigurationRevision { get; set; }

        private FavoriteEnum _favorite;
        public FavoriteEnum Favorite
        {
            get => _favorite;
            set => SetProperty(ref _favorite, value);
        }

        public int RSSI { get; set; } = OUT_OF_RANGE_RSSI;

        public DeviceSectionEnum DeviceSection { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Copies only Id, Name and ConfigurationRevision; RSSI, Mac, Favorite and DeviceSection
        /// keep their current values, so the entry keeps its out-of-range signal value.
        /// </summary>
        public void UpdateAccessPoint(IAccessPointModel accessPoint)
        {
            Id = accessPoint.Id;
            Name = accessPoint.Name;
            ConfigurationRevision = accessPoint.ConfigurationRevision;
        }

        /// <summary>
        /// Both overloads throw NotSupportedException, so callers must not ask this type for a
        /// device model.
        /// </summary>
        public IDeviceModel CreateDeviceFromAccessPoint()
        {
            throw new NotSupportedException();
        }

        public IDeviceModel CreateDeviceFromAccessPoint(IDeviceConfigurationModel deviceConfigurationModel)
        {
            throw new NotSupportedException();
        }

        #endregion Public Methods
    }
}
