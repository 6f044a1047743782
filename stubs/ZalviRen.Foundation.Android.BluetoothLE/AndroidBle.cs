// Stand-in for the BLE foundation library's Android part: the adapter on Android's Bluetooth radio, and device ids.
// This machine has no radio, so the adapter's scan hands on to MockBleAdapter's simulated devices, which it switches
// off and on as Android broadcasts the radio's state.
using System;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using ZalviRen.Foundation.BluetoothLE;

namespace ZalviRen.Foundation.Android.BluetoothLE
{
    public class AndroidBleAdapter : IBleAdapter
    {
        readonly MockBleAdapter _radio = new MockBleAdapter();

        public AndroidBleAdapter() => global::Android.App.Application.Context.RegisterReceiver(new RadioReceiver(_radio), new IntentFilter(BluetoothAdapter.ActionStateChanged));

        public ScanMode ScanMode { get; set; }
        public BluetoothAdapter Adapter { get; } = BluetoothAdapter.DefaultAdapter;
        public BleAdapterState State { get; private set; } = BluetoothAdapter.DefaultAdapter.IsEnabled ? BleAdapterState.PoweredOn : BleAdapterState.PoweredOff;
        public event EventHandler<BleAdapterState> StateChanged;

        public event EventHandler<BleScanResultEventArgs> DeviceAdvertised
        {
            add => _radio.DeviceAdvertised += value;
            remove => _radio.DeviceAdvertised -= value;
        }

        public void StartScan(Guid[] serviceUuids) => _radio.StartScan(serviceUuids);
        public void StopScan() => _radio.StopScan();

        // Called with the radio's state as Android broadcasts it.
        public void NotifyStateChanged(BleAdapterState state)
        {
            State = state;
            StateChanged?.Invoke(this, state);
        }
    }

    class RadioReceiver : BroadcastReceiver
    {
        readonly MockBleAdapter _radio;

        public RadioReceiver(MockBleAdapter radio) => _radio = radio;

        public override void OnReceive(Context context, Intent intent)
        {
            var state = intent.GetIntExtra(BluetoothAdapter.ExtraState, 0);
            if (state == (int)State.Off || state == (int)State.On)
                _radio.SetState(state == (int)State.On ? BleAdapterState.PoweredOn : BleAdapterState.PoweredOff);
        }
    }

    public static class AndroidBleDevice
    {
        // A device's id is its MAC address in the last 6 bytes of a Guid: AA:BB:CC:DD:EE:FF gives 00000000-0000-0000-0000-aabbccddeeff.
        public static Guid GetIdFromAddress(string address) => Guid.Parse("00000000-0000-0000-0000-" + address.Replace(":", ""));
    }
}
