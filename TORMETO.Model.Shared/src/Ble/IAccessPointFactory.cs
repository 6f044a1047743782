using System.Collections.Generic;
using ZalviRen.Foundation.BluetoothLE;
using TORMETO.Model.Shared.Interfaces;

namespace TORMETO.Model.Shared.Ble
{
    /// <summary>
    /// Supplies what a BLE scan needs to recognise supported devices: the service UUIDs to match, a
    /// test on advertisement payload and RSSI, and the builder for the access-point model.
    /// </summary>
    public interface IAccessPointFactory
    {
        /// <summary>
        /// service uuids to search for during BLE advertisement scanning.
        /// </summary>
        System.Guid[] ServiceUuids { get; }

        /// <summary>
        /// Checks if AP should be created for given advertisement payload list.
        /// </summary>
        bool ShouldCreateAccessPoint(IList<BleAdvertisementValue> advertisementPayloadList, int rssi);

        /// <summary>
        /// Creates an access point using given device and BLE advertisement data.
        /// </summary>
        IAccessPointModel CreateAccessPoint(BleDeviceBase deviceBase, int rssi, IList<BleAdvertisementValue> advertisementValues);
    }
}
