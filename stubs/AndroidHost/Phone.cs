// Stand-in for the phone's own buttons and the system's events, as Android delivers them to the app: "<back>" is the
// back button. Called on the main thread.
namespace AndroidHost
{
    public static class Phone
    {
        // A line of input that is the phone's or the system's; false if it is none of them.
        public static bool Input(string name)
        {
            switch (name)
            {
                case "<back>":
                    ((Android.App.Application)Android.App.Application.Context).TopActivity?.OnBackPressed();
                    return true;
            }
            return false;
        }
    }
}
