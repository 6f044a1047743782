/*
 * Shared entry point for view models. It holds the navigation, localization and image-theme
 * services, resolved once from the dependency service, forwards lifecycle calls to the model
 * manager and raises app-wide events. Suspending while connected records the time. The next
 * AttemptRestoreConnection after resuming uses that time to reconnect or to send the user to the
 * access point list, then clears it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TORMETO.Model;
using TORMETO.Shared.Services.LaunchInfo;
using TORMETO.ViewModel.Navigation;
using TORMETO.ViewModel.Navigation.Request;
using TORMETO.ViewModel.Navigation.Request.Args;
using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    public class ViewModelManager
    {
        #region Fields

        static ViewModelManager _instance = null;
        static readonly object _syncLock = new object();
        /// <summary>
        /// Set only when suspending while connected; because every restore attempt clears it, at
        /// most one attempt follows each suspension.
        /// </summary>
        DateTime? _lastConnectionSuspensionDateTime;

        #endregion


        #region Constructors

        ViewModelManager()
        {
            NavigationService = DependencyService.Get<IViewModelNavigationService>();
            LocalizationService = DependencyService.Get<Shared.Services.Localization.ILocalizationService>();
            ImageThemeService = DependencyService.Get<Shared.Services.ImageTheme.IImageThemeService>();
        }

        #endregion


        #region Properties

        public static ViewModelManager Instance
        {
            get
            {
                // Double-checked locking: the lock is taken only while the instance is still null,
                // and the inner check stops two racing threads from both creating it.
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ViewModelManager();
                        }
                    }
                }

                return _instance;
            }
        }

        public IViewModelNavigationService NavigationService { get; }

        public Shared.Services.Localization.ILocalizationService LocalizationService { get; }

        public Shared.Services.ImageTheme.IImageThemeService ImageThemeService { get; }

        public bool HasPreferences => ModelManager.Instance.Preferences.Any();

        /// <summary>
        /// Forwards straight to the model manager; no state is kept here.
        /// </summary>
        public bool IsInSimulation
        {
            get => ModelManager.Instance.IsSimulationMode;
            set => ModelManager.Instance.IsSimulationMode = value;
        }

        public bool IsSuspended { get; private set; }

        #endregion


        #region Events

        public event EventHandler ConnectionRestored;
        public event EventHandler Resuming;

        #endregion


        #region Public Methods

        public async Task InitializeAsync()
        {
            await ModelManager.Instance.InitializeAsync();
        }

        public async Task ResumeAsync(LaunchInfo launchInfo)
        {
            // IsSuspended is cleared and Resuming is raised before the model manager resumes.
            IsSuspended = false;
            Resuming?.Invoke(this, EventArgs.Empty);
            await ModelManager.Instance.ResumeAsync(launchInfo);
        }


        public async Task SuspendAsync()
        {
            IsSuspended = true;

            if (ModelManager.Instance.IsConnected)
            {
                _lastConnectionSuspensionDateTime = DateTime.Now;
            }

            await ModelManager.Instance.SuspendAsync();
        }

        #endregion


        #region Internal Methods

        internal void AttemptRestoreConnection(Guid deviceId, string deviceName)
        {
            // While still suspended nothing happens, but the record is still cleared below.
            if (!IsSuspended && _lastConnectionSuspensionDateTime.HasValue)
            {
                // US4562: If it's been less than 4 hours and we're not already connected, try to reconnect.
                if (DateTime.Now.Subtract(_lastConnectionSuspensionDateTime.Value)
                    <= TimeSpan.FromHours(4)
                    && ModelManager.Instance.IsBleAvailable)
                {
                    // An existing connection needs no navigation. For example, suspending while
                    // connected at 10:00 and appearing at 13:30 falls within the window, so with
                    // Bluetooth available and no connection it navigates to reconnect. At 15:00,
                    // or with Bluetooth unavailable, it goes to the access point list.
                    if (!ModelManager.Instance.IsConnected)
                    {
                        NavigationService.Navigate<DeviceConnectionNavigationRequest>(new DeviceConnectionNavigationRequest
                        {
                            DeviceId = deviceId,
                            DeviceName = deviceName,
                            ShouldConnectImmediately = true,
                            IsRestoringConnection = true
                        });
                    }
                }
                else
                {
                    NavigationService.Navigate<AccessPointListNavigationRequest>(new AccessPointListNavigationRequest());
                }
            }

            // Cleared in every case, including when no navigation took place.
            _lastConnectionSuspensionDateTime = null;
        }

        /// <summary>
        /// This is the only place ConnectionRestored is raised; list screens and device adapters
        /// rebuild or restore their models when it fires.
        /// </summary>
        public void InvokeConnectionRestored() => ConnectionRestored?.Invoke(this, EventArgs.Empty);

        #endregion
    }
}
