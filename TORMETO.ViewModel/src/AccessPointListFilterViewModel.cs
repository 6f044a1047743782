/*
 * Holds the three filters of the access point list (favorites only, maximum device count, minimum
 * RSSI) and keeps them in step with PersistenceManager in both directions. The values are read
 * from persistence when the object is built and again each time it appears. While events are
 * registered, a PropertyChanged handler copies any persisted change into the bindable properties.
 * The commands write the user's input into the property and into persistence, then report the
 * whole filter state to telemetry. The maximum device count is shown as a stepper position but
 * stored as a device count, and two mapping methods translate between them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using TORMETO.Model;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    public class AccessPointListFilterViewModel : BaseViewModel
    {
		/// <summary>
        /// Constructor. Binds the properties to the Settings manager.
        /// </summary>
        public AccessPointListFilterViewModel()
        {
            // The backing fields are set directly here, so no change notification is raised during
            // construction.
            _favoritesOnly = PersistenceManager.Instance.ListFilterFavoritesOnly;
            _maxDevicesStep = ConvertMaxDeviceValueToStep(PersistenceManager.Instance.ListFilterMaxDevices);
            _minRssi = PersistenceManager.Instance.ListFilterMinRssi;
        }

        #region Overrides of BaseViewModel

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Read again on each appearance, so that values persisted while this view model was
            // not listening are picked up.
            FavoritesOnly = PersistenceManager.Instance.ListFilterFavoritesOnly;
            MaxDevicesStep = ConvertMaxDeviceValueToStep(PersistenceManager.Instance.ListFilterMaxDevices);
            MinRssi = PersistenceManager.Instance.ListFilterMinRssi;
        }

        #endregion

        #region Overrides of BaseViewModel

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            // The handler is attached to the singleton, so UnregisterEvents must detach the same
            // handler, or the singleton keeps a reference to this view model.
            PersistenceManager.Instance.PropertyChanged += HandlePersistenceManagerPropertyChanged;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            PersistenceManager.Instance.PropertyChanged -= HandlePersistenceManagerPropertyChanged;
        }

        /// <summary>
        /// Only the three filter keys are mirrored, and other persisted properties are ignored. The
        /// device count is turned back into a stepper position; for example, a persisted 15 becomes
        /// step 3.
        /// </summary>
        private void HandlePersistenceManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(PersistenceManager.Instance.ListFilterFavoritesOnly):
                    FavoritesOnly = PersistenceManager.Instance.ListFilterFavoritesOnly;
                    break;

                case nameof(PersistenceManager.Instance.ListFilterMaxDevices):
                    MaxDevicesStep = ConvertMaxDeviceValueToStep(PersistenceManager.Instance.ListFilterMaxDevices);
                    break;

                case nameof(PersistenceManager.Instance.ListFilterMinRssi):
                    MinRssi = PersistenceManager.Instance.ListFilterMinRssi;
                    break;
            }
        }

        #endregion

        #region Private Bindable Properties

        /// <summary>
        /// Favorite filter on / off
        /// </summary>
        private bool _favoritesOnly;

        /// <summary>
        /// Stepper position of the maximum number of devices to show
        /// </summary>
        private int _maxDevicesStep;

        /// <summary>
        /// Minimum RSSI filter setting
        /// </summary>
        private int _minRssi;

        #endregion

        #region Public Bindable Properties

        /// <summary>
        /// Helper property for UI. Contains the max. number of allowed devices as strings.
        /// </summary>
        /// <see cref="MaxDevicesStep"/>
        public IEnumerable<string> DeviceValueStringList => new List<string>(new[] { "+", "25", "20", "15", "10" });

        /// <summary>
        /// Favorites only filter on / off
        /// </summary>
        public bool FavoritesOnly
        {
            get => _favoritesOnly;
            set => SetProperty(ref _favoritesOnly, value);
        }

        /// <summary>
        /// Number of devices to show in list setting
        /// </summary>
        public int MaxDevicesStep
        {
            // The step is an index into DeviceValueStringList: step 0 shows "+", step 1 shows
            // "25", and so on up to step 4, which shows "10".
            get => _maxDevicesStep;
            set => SetProperty(ref _maxDevicesStep, value);
        }

        /// <summary>
        /// Minimum RSSI filter setting
        /// </summary>
        public int MinRssi
        {
            get => _minRssi;
            set => SetProperty(ref _minRssi, value);
        }

        /// <summary>
        /// Command to toggle favorite filter.
        /// </summary>
        public Command FavoriteFilterToggledCommand => new Command(() =>
        {
            // Flips the view model's own current value, then persists it.
            FavoritesOnly = !FavoritesOnly;

            PersistenceManager.Instance.ListFilterFavoritesOnly = FavoritesOnly;

            SendTelemetryEvent();
        });

        public Command<double> MaxDevicesStepFilterChangedCommand => new Command<double>(maxDevicesStep =>
        {
            // The stepper delivers a double. The view model keeps the step, while persistence
            // receives the device count; for example, step 2 is stored as 20.
            MaxDevicesStep = Convert.ToInt32(maxDevicesStep);

            PersistenceManager.Instance.ListFilterMaxDevices = ConvertMaxDeviceStepToValue((int)maxDevicesStep);

            SendTelemetryEvent();
        });

        public Command<int> MinRssiFilterChangedCommand => new Command<int>(minRssi =>
        {
            MinRssi = minRssi;

            PersistenceManager.Instance.ListFilterMinRssi = MinRssi;

            SendTelemetryEvent();
        });

        #endregion

        #region Helper

        private void SendTelemetryEvent()
        {
            // Reports the full filter state rather than only the changed value. The step is
            // translated back to a device count, and the total number of access points held by
            // ModelManager is included.
            Tracker.TrackEvent(
                new AccessPointFilterTelemetryEvent(FavoritesOnly, ConvertMaxDeviceStepToValue(MaxDevicesStep), MinRssi,
                    ModelManager.Instance.AccessPoints.Count));
        }

        /// <summary>
        /// Converts the stepper input to the supported logical value
        /// </summary>
        private int ConvertMaxDeviceStepToValue(int prefMaxDevice)
        {
            int returnValue;
            // Steps 1 to 4 map to 25, 20, 15 and 10 devices. Step 0 and any value outside that
            // range give 0, which matches the "+" entry of DeviceValueStringList.
            switch (prefMaxDevice)
            {
                case 1:
                    returnValue = 25;
                    break;

                case 2:
                    returnValue = 20;
                    break;

                case 3:
                    returnValue = 15;
                    break;

                case 4:
                    returnValue = 10;
                    break;

                default:
                    returnValue = 0;
                    break;
            }

            return returnValue;
        }

        private int ConvertMaxDeviceValueToStep(int prefMaxDevice)
        {
            // Inverse of ConvertMaxDeviceStepToValue: any persisted count other than 25, 20, 15 or
            // 10, including 0, lands on step 0.
            switch (prefMaxDevice)
            {
                case 25:
                    return 1;
                case 20:
                    return 2;
                case 15:
                    return 3;
                case 10:
                    return 4;
                default:
                    return 0;
            }
        }

        #endregion
    }
}
