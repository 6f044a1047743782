/*
 * Holds the launch bundle for the whole process. SplashActivity writes it, and
 * LaunchInfoImplementor reads and clears it. The instance is created lazily, with a null check
 * before and after taking the lock, and the private constructor prevents other instances.
 */
using Android.OS;

namespace TORMETO.Droid.Services.LaunchInformation
{
    public class LaunchInfoManager
    {
        static readonly object _syncLock = new object();

        static LaunchInfoManager _instance;

        public static LaunchInfoManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        if (_instance == null)
                            _instance = new LaunchInfoManager();
                    }
                }

                return _instance;
            }
        }

        LaunchInfoManager() { }

        internal Bundle LaunchInfoBundle { get; set; }
    }
}
