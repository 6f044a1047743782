/*
 * Bundles the BLE connection and the UUID provider that write requests read through RequestConfig
 * to find the characteristic they send bytes to.
 */
using ZalviRen.Foundation.BluetoothLE;
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Shared.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Requests
{
    public class BleRequestConfig : BaseRequestConfig
    {
        public BleConnection Connection { get; }
        public IUuidProvider UuidProvider { get; set; }

        public BleRequestConfig(BleConnection connection, IUuidProvider uuidProvider)
        {
            this.Connection = connection;
            this.UuidProvider = uuidProvider;
        }
    }
}
