/*
 * Hands out the BLE adapter through one factory method.
 */
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Shared.Services.BleAdapterFactory
{
    public interface IBleAdapterFactory
    {
        IBleAdapter GetBleAdapter();
    }
}
