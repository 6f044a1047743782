// Stand-in for the phone's own buttons and the system's events, as Android delivers them to the app: "<back>" is the
// back button, "<home>" the home button, "<launch>" a tap of the app's icon and "<launch URI>" of a link;
// "<bluetooth off>" and "<bluetooth on>" switch the radio, "<out of reach NAME>" and "<in reach NAME>" a simulated panel.
// Called on the main thread.
using Android.Bluetooth;
using ZalviRen.Foundation.BluetoothLE;

namespace AndroidHost
{
    public static class Phone
    {
        // A line of input that is the phone's or the system's; false if it is none of them.
        public static bool Input(string name)
        {
            var top = ((Android.App.Application)Android.App.Application.Context).TopActivity;
            switch (name)
            {
                case "<back>":
                    top?.OnBackPressed();
                    return true;
                case "<home>":
                    top?.MoveTaskToBack(true);
                    return true;
                case "<launch>":
                    Program.Launch(null);
                    return true;
                case "<bluetooth off>":
                    BluetoothAdapter.DefaultAdapter.Disable();
                    return true;
                case "<bluetooth on>":
                    BluetoothAdapter.DefaultAdapter.Enable();
                    return true;
            }
            if (Argument(name, "<launch ") is string uri)
                Program.Launch(uri);
            else if (Argument(name, "<out of reach ") is string panel)
                MockBleAdapter.SetInReach(panel, false);
            else if (Argument(name, "<in reach ") is string inReach)
                MockBleAdapter.SetInReach(inReach, true);
            else
                return false;
            return true;
        }

        // What follows start up to the closing ">"; null if the line is not of that form.
        static string Argument(string name, string start) =>
            name.StartsWith(start) && name.EndsWith(">") ? name[start.Length..^1].Trim() : null;
    }
}
