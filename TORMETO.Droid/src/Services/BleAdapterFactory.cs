/*
 * Returns one BLE adapter per factory instance, created on the first request and reused
 * afterwards. On a build whose fingerprint contains "vbox" or "generic", a mock adapter is used;
 * otherwise the Android adapter scans in low-latency mode.
 */
using System;
using ZalviRen.Foundation.Android.BluetoothLE;
using ZalviRen.Foundation.BluetoothLE;
using Android.OS;
using TORMETO.Shared.Services.BleAdapterFactory;

[assembly: Xamarin.Forms.Dependency(typeof(TORMETO.Droid.Services.BleAdapterFactory))]

namespace TORMETO.Droid.Services
{
    public class BleAdapterFactory : IBleAdapterFactory
    {
        private IBleAdapter _adapter;

        public IBleAdapter GetBleAdapter()
        {
            if (_adapter == null)
            {
                if (!String.IsNullOrEmpty(Build.Fingerprint))
                {
                    if (Build.Fingerprint.Contains("vbox") || Build.Fingerprint.Contains("generic"))
                    {
                        _adapter = new MockBleAdapter();
                        return _adapter;
                    }
                }

                _adapter = new AndroidBleAdapter
                {
                    ScanMode = Android.Bluetooth.LE.ScanMode.LowLatency
                };
            }
            return _adapter;
        }

        /// <summary>
        /// The state is PoweredOn only when the cached adapter is the Android one and its native
        /// adapter is enabled. Before GetBleAdapter runs, or with the mock adapter, the state is
        /// PoweredOff.
        /// </summary>
        public BleAdapterState GetAdapterState()
        {
            var state = BleAdapterState.PoweredOff;
            if (_adapter is AndroidBleAdapter)
                state = ((AndroidBleAdapter)_adapter).Adapter.IsEnabled ? BleAdapterState.PoweredOn : BleAdapterState.PoweredOff;
            return state;
        }
    }
}
