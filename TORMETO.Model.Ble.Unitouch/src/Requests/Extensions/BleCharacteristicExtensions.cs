using System.Linq;
using System.Threading.Tasks;
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Model.Ble.Unitouch.Requests.Extensions
{
    public static class BleCharacteristicExtensions
    {
        public static async Task<byte[]> SafeReadAsync(this BleCharacteristicBase characteristic)
        {
            var data = await characteristic.ReadAsync();

#if __ANDROID__
            var len = data[0];
            return data.Skip(1).Take(len).ToArray();
#else
            return data.ToArray();
#endif
            
        }
}
}
