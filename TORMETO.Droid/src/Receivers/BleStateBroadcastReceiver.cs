/*
 * Listens for Bluetooth adapter state broadcasts and forwards the on and off states to the app's
 * Android BLE adapter as PoweredOn or Unavailable.
 */
using Android.Bluetooth;
using Android.Content;
using ZalviRen.Foundation.Android.BluetoothLE;
using ZalviRen.Foundation.BluetoothLE;
using TORMETO.Shared.Services.BleAdapterFactory;
using Xamarin.Forms;

namespace TORMETO.Droid.Receivers
{
    public class BleStateBroadcastReceiver: BroadcastReceiver
    {
        #region Methods
        public override void OnReceive(Context context, Intent intent)
        {
            // A missing extra yields int.MinValue, which matches no case, so it is ignored just
            // like the transitional states.
            var state = intent.GetIntExtra(BluetoothAdapter.ExtraState, int.MinValue);

            var bleAdapter = DependencyService.Get<IBleAdapterFactory>().GetBleAdapter() as AndroidBleAdapter;

            // Nothing is forwarded when the factory's adapter is not an AndroidBleAdapter.
            if (bleAdapter == null)
                return;

            switch (state)
            {
                case (int)State.Off:
                    bleAdapter.NotifyStateChanged(BleAdapterState.Unavailable);
                    break;
                case (int)State.On:
                    bleAdapter.NotifyStateChanged(BleAdapterState.PoweredOn);
                    break;
            }
        }

        #endregion
    }
}
