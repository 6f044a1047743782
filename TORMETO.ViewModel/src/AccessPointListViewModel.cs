/*
 * Builds the access point page's list from ModelManager's access points. In-range devices are
 * filtered by favorites-only, minimum RSSI and a cap on non-favorite devices, and are followed by
 * a header and any out-of-range favorites. Filter values start from PersistenceManager and follow
 * its PropertyChanged events, and changing any filter rebuilds the whole list through
 * GetAccessPoints. Collection changes and per-device updates from the model are applied one item
 * at a time by AddAccessPoint and RemoveAccessPoint, which keep in-range items ahead of the
 * out-of-range header. RefreshCommand runs a scan, may auto-connect to the device the model
 * returns, and otherwise waits out a ten-second window before stopping the scan.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using TORMETO.Model;
using TORMETO.Model.Shared;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.EventArguments;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Services.LaunchInfo;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.ViewModel.Navigation.Request;
using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    public class AccessPointListViewModel : BaseViewModel
    {
        /// <summary>
        /// Localized title of the header row that precedes the out-of-range favorites in the list.
        /// </summary>
        private const string OUT_OF_RANGE_FAVORITE_GROUP_HEADER_KEY = "accesspoint_list_page_out_of_range_favorite_group_header";

        /// <summary>
        /// FilterSummary shows this text instead of the counts while IsBusy is true, which is while
        /// a refresh scan runs.
        /// </summary>
        private const string DEVICES_SCANNING_STRING_KEY = "accesspoint_list_filter_deviceshown_scanning_string";
        private const string DEVICES_FILTERED_STRING_KEY = "accesspoint_list_filter_deviceshown_string";

        private const string FILTER_PREFIX_STRING_KEY = "accesspoint_list_filter_prefix_string";
        private const string FILTER_NONE_STRING_KEY = "accesspoint_list_filter_none_string";
        private const string FAVORITES_ONLY_STRING_KEY = "accesspoint_list_filter_favoritesonly_string";
        private const string MAX_DEVICES_STRING_KEY = "accesspoint_list_filter_maxdevices_string";
        private const string MIN_RSSI_STRING_KEY = "accesspoint_list_filter_minrssi_string";

        #region - Properties -

        #region - Public Properties -

        /// <summary>
        /// Besides raising its own change, the setter re-raises FilterSummary, whose text switches
        /// between the scanning message and the counts, and AccessPointsAvailable.
        /// </summary>
        private bool _isBusy;
        public override bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                SetProperty(ref _isBusy, value, () =>
                {
                    NotifyPropertyChanged(() => AccessPointsAvailable);
                    NotifyPropertyChanged(() => FilterSummary);
                });
            }
        }
        private bool _isBleAvailable;
        public bool IsBleAvailable
        {
            get
            {
                return _isBleAvailable;
            }
            set
            {
                // AccessPointsAvailable depends on this flag, so it is re-raised with it.
                SetProperty(ref _isBleAvailable, value, () => NotifyPropertyChanged(() => AccessPointsAvailable));
            }
        }

        private ObservableRangeCollection<AccessPointListBaseItemViewModel> _accessPoints;
        public ObservableRangeCollection<AccessPointListBaseItemViewModel> AccessPoints
        {
            get => _accessPoints;
            private set => SetProperty(ref _accessPoints, value);
        }
        /// <summary>
        /// False whenever BLE is off, even if items remain in the list. Any item counts, including
        /// the out-of-range header.
        /// </summary>
        public bool AccessPointsAvailable => IsBleAvailable && AccessPoints.Any();

        private bool _filtersActive;
        public bool FiltersActive
        {
            get => _filtersActive;
            // The only filter setter that writes back to PersistenceManager. The other three
            // filters only take values from it through HandleModelManagerPropertyChanged. Toggling
            // rebuilds the list, because AccessPointPropertiesSatifiesFilters passes everything
            // while this is false.
            set => SetProperty(ref _filtersActive, value, () =>
            {
                PersistenceManager.Instance.ListFiltersActive = FiltersActive;
                GetAccessPoints();
                NotifyPropertyChanged(() => FilterSummary);
            });
        }
        private bool _isFilteringFavorite;
        public bool IsFilteringFavorite
        {
            get => _isFilteringFavorite;
            set => SetProperty(ref _isFilteringFavorite, value, () =>
            {
                NotifyPropertyChanged(() => HasFilters);
                NotifyPropertyChanged(() => FilterSummary);
                GetAccessPoints();
            });
        }
        private int _maxDevicesShown;
        public int MaxDevicesShown
        {
            get => _maxDevicesShown;
            set => SetProperty(ref _maxDevicesShown, value, () =>
            {
                NotifyPropertyChanged(() => HasFilters);
                NotifyPropertyChanged(() => FilterSummary);
                GetAccessPoints();
            });
        }
        private int _minRssiShown;
        public int MinRssiShown
        {
            get => _minRssiShown;
            set => SetProperty(ref _minRssiShown, value, () =>
            {
                NotifyPropertyChanged(() => HasFilters);
                NotifyPropertyChanged(() => FilterSummary);
                GetAccessPoints();
            });
        }
        /// <summary>
        /// Zero MaxDevicesShown means no cap and -120 is the neutral minimum RSSI. This ignores
        /// FiltersActive, so filters can be set while switched off.
        /// </summary>
        public bool HasFilters => IsFilteringFavorite || MaxDevicesShown != 0 || MinRssiShown != -120;

        public string FilterSummary
        {
            get
            {
                if (!IsBusy)
                {
                    // Example: with 3 in-range items listed and 7 in-range models known, the text
                    // is the prefix, then "3 / 7", then the suffix. The right-hand count includes
                    // models hidden by the filters. The header and out-of-range items are not
                    // counted on either side.
                    return !HasFilters ? LocalizationService.LocalizeKey(FILTER_NONE_STRING_KEY) : $"{LocalizationService.LocalizeKey(FILTER_PREFIX_STRING_KEY)}{AccessPoints.Count(ap => ap is AccessPointListInRangeItemViewModel)} / {ModelManager.Instance.AccessPoints.Count(ap => !(ap is OutOfRangeAccessPointModel))} {LocalizationService.LocalizeKey(DEVICES_FILTERED_STRING_KEY)}";
                }
                return LocalizationService.LocalizeKey(DEVICES_SCANNING_STRING_KEY);
            }
        }

        #endregion

        #region - Commands -

        /// <summary>
        /// The getter builds a new Command on every access, so OnAppearing and the BLE handler each
        /// start their own run of this lambda.
        /// </summary>
        public Command RefreshCommand => new Command(async () =>
        {
            if (IsBleAvailable && !ViewModelManager.Instance.IsSuspended)
            {
                IsBusy = true;

                // The ten-second deadline is taken before the scan starts, so the time spent
                // awaiting the start counts toward it.
                var scanEndTime = DateTime.Now.AddSeconds(10);

                var launchInfoDependencyService = DependencyService.Get<ILaunchInfoService>();
                var launchInfo = launchInfoDependencyService.LaunchInfo;
                // Launch info is read and then reset before scanning, so a single launch's info is
                // handed to only one refresh.
                launchInfoDependencyService.ResetLaunchInfo();

                try
                {
                    var connectId = await ModelManager.Instance.StartAccessPointScanForAutoConnectionAsync(launchInfo);

                    // Auto-connect, the remaining wait and the stop happen only while the page is
                    // shown: a page left has stopped its scan, and a later scan is not this refresh's.
                    if (IsShown)
                    {
                        // A non-null id means the model picked a device to auto-connect to, and in
                        // that case the ten-second wait is skipped.
                        if (connectId != null)
                        {
                            // Auto-connect happens only if that device is currently in the
                            // filtered list. A device hidden by the filters is not connected to.
                            if (AccessPoints.FirstOrDefault(ap => (ap as AccessPointListInRangeItemViewModel)?.Id == connectId.Value) is AccessPointListInRangeItemViewModel accessPoint)
                            {
                                // A connection starts immediately when the app was launched with
                                // launch info or the device is a favorite. Otherwise the
                                // connection page opens without connecting straight away.
                                ConnectToDevice(accessPoint, (launchInfo != null) || (accessPoint.Favorite == FavoriteEnum.Favorite));
                            }
                        }
                        else
                        {
                            // Polls every 100 ms and leaves early once the page is hidden.
                            // Example: the page closes after 3 s, the loop exits, and the stop
                            // below is skipped because OnDisappearing has already stopped the
                            // scan.
                            while (IsShown && DateTime.Now < scanEndTime)
                            {
                                await Task.Delay(100);
                            }
                        }
                    }

                    if (IsShown)
                    {
                        ModelManager.Instance.StopAccessPointScan();
                    }
                }
                catch (DeepLinkDuplicateDeviceFoundException ex)
                {
                    // A duplicate-device failure passes true and the device name. A not-found
                    // failure passes false and no name.
                    NavigationService.Navigate<DeepLinkConnectionFailedNavigationRequest>(new DeepLinkConnectionFailedNavigationRequest(true, ex.DeviceName));
                }
                catch (DeepLinkDeviceNotFoundException)
                {
                    NavigationService.Navigate<DeepLinkConnectionFailedNavigationRequest>(new DeepLinkConnectionFailedNavigationRequest(false, null));
                }

                // Recorded after a completed scan and after either handled deep-link failure.
                // Other exceptions leave the lambda before this line.
                Tracker.TrackEvent(new AccessPointRefreshTelemetryEvent(ModelManager.Instance.IsSimulationMode));
            }
            // Also runs when the scan is skipped, for example with BLE off or while suspended.
            // This clears the busy state the constructor set.
            IsBusy = false;
        });

        /// <summary>
        /// Demo mode is reached only through navigation. OnAppearing on this page turns simulation
        /// mode off again.
        /// </summary>
        public Command EnableSimulationModeCommand => new Command(() =>
        {
            Tracker.TrackEvent(new DemoModeSelectTelemetryEvent());
            NavigationService.Navigate<DemoAccessPointListNavigationRequest>(new DemoAccessPointListNavigationRequest());
        });

        public Command ToggleFiltersCommand => new Command(() => FiltersActive = !FiltersActive);

        /// <summary>
        /// Only in-range items connect. Taps on the header or on out-of-range favorites do nothing.
        /// </summary>
        public Command<AccessPointListBaseItemViewModel> ConnectToDeviceCommand => new Command<AccessPointListBaseItemViewModel>((itemBaseViewModel) =>
        {
            if (itemBaseViewModel is AccessPointListInRangeItemViewModel accessPoint)
            {
                ConnectToDevice(accessPoint, accessPoint.Favorite == FavoriteEnum.Favorite);
            }
        });

        #endregion

        #endregion

        #region - Constructor -

        /// <summary>
        /// Backing fields are assigned directly because the setters call GetAccessPoints, which
        /// enumerates AccessPoints before _accessPoints is created below. The FiltersActive setter
        /// would also write the value back to persistence.
        /// </summary>
        public AccessPointListViewModel()
        {
            // Load previous filter preferences.
            _isFilteringFavorite = PersistenceManager.Instance.ListFilterFavoritesOnly;
            _maxDevicesShown = PersistenceManager.Instance.ListFilterMaxDevices;
            _minRssiShown = PersistenceManager.Instance.ListFilterMinRssi;
            _filtersActive = PersistenceManager.Instance.ListFiltersActive;

            // Starts busy so FilterSummary shows the scanning text until the first refresh
            // finishes.
            IsBusy = true;
            IsBleAvailable = ModelManager.Instance.IsBleAvailable;
            _accessPoints = new ObservableRangeCollection<AccessPointListBaseItemViewModel>();
            GetAccessPoints();
        }

        #endregion

        #region - Overrides -

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Returning to this page always leaves simulation mode, and BLE availability is
            // re-read before the refresh starts.
            ModelManager.Instance.IsSimulationMode = false;

            IsBleAvailable = ModelManager.Instance.IsBleAvailable;

            RefreshCommand.Execute(null);
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stopping here is why RefreshCommand skips its own stop once the page is no longer
            // shown.
            ModelManager.Instance.StopAccessPointScan();
        }

        /// <summary>
        /// ModelManager and PersistenceManager property changes share one handler, and the property
        /// name selects the action.
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            ModelManager.Instance.PropertyChanged += HandleModelManagerPropertyChanged;
            ModelManager.Instance.AccessPoints.CollectionChanged += HandleAccessPointsCollectionChanged;
            ModelManager.Instance.AccessPointUpdated += HandleAccessPointUpdated;

            PersistenceManager.Instance.PropertyChanged += HandleModelManagerPropertyChanged;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ModelManager.Instance.PropertyChanged -= HandleModelManagerPropertyChanged;
            ModelManager.Instance.AccessPoints.CollectionChanged -= HandleAccessPointsCollectionChanged;
            ModelManager.Instance.AccessPointUpdated -= HandleAccessPointUpdated;

            PersistenceManager.Instance.PropertyChanged -= HandleModelManagerPropertyChanged;
        }

        #endregion

        #region - Event Handling -

        /// <summary>
        /// A BLE availability change re-reads the flag and rescans. A filter change copies the
        /// persisted value into the matching property, whose setter rebuilds the list.
        /// </summary>
        private void HandleModelManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ModelManager.IsBleAvailable):
                    IsBleAvailable = ModelManager.Instance.IsBleAvailable;
                    RefreshCommand.Execute(null);
                    break;
                case nameof(PersistenceManager.ListFilterFavoritesOnly):
                    IsFilteringFavorite = PersistenceManager.Instance.ListFilterFavoritesOnly;
                    break;
                case nameof(PersistenceManager.ListFilterMaxDevices):
                    MaxDevicesShown = PersistenceManager.Instance.ListFilterMaxDevices;
                    break;
                case nameof(PersistenceManager.ListFilterMinRssi):
                    MinRssiShown = PersistenceManager.Instance.ListFilterMinRssi;
                    break;
            }
        }

        private void HandleAccessPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // A missing NewItems is treated as an empty list. Each added model still has
                    // to pass the filters in AddAccessPoint.
                    foreach (var accessPoint in e.NewItems?.Cast<IAccessPointModel>()?.ToList() ?? new List<IAccessPointModel>())
                    {
                        AddAccessPoint(accessPoint);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var accessPoint in e.OldItems?.Cast<IAccessPointModel>()?.ToList() ?? new List<IAccessPointModel>())
                    {
                        RemoveAccessPoint(accessPoint);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Only the first old and first new item are swapped, and only when both exist.
                    // Any further replaced items are ignored.
                    if ((e.NewItems?.Cast<IAccessPointModel>()?.Count() ?? 0) > 0 && (e.OldItems?.Cast<IAccessPointModel>()?.Count() ?? 0) > 0)
                    {
                        RemoveAccessPoint(e.OldItems?.Cast<IAccessPointModel>()?.First());
                        AddAccessPoint(e.NewItems?.Cast<IAccessPointModel>()?.First());
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                // Reset, Move and any other action fall back to a full rebuild.
                default:
                    GetAccessPoints();
                    break;
            }

            NotifyPropertyChanged(() => FilterSummary);
        }

        /// <summary>
        /// Updates for ids the model no longer holds are ignored. An unlisted device is offered to
        /// AddAccessPoint, which re-checks all filters, so it may stay hidden.
        /// </summary>
        private void HandleAccessPointUpdated(object sender, AccessPointUpdatedEventArgs e)
        {
            var accessPoint = ModelManager.Instance.AccessPoints.FirstOrDefault(ap => ap.Id == e.AccessPointId);
            if (accessPoint != null)
            {
                var accessPointItem = AccessPoints.FirstOrDefault(ap => (ap as AccessPointListInRangeItemViewModel)?.Id == e.AccessPointId);

                if (accessPointItem == null)
                {
                    AddAccessPoint(accessPoint);
                }
                else if (accessPointItem is AccessPointListInRangeItemViewModel && !AccessPointPropertiesSatifiesFilters(accessPoint.RSSI, accessPoint.Favorite, ignoreFavoriteFilter: false, ignoreRssiFilter: true, ignoreMaxDeviceShownFilter: true))
                {
                    RemoveAccessPoint(accessPoint);
                }
                NotifyPropertyChanged(() => FilterSummary);
            }
        }

        #endregion

        /// <summary>
        /// Old items get OnDisappearing before the replacement and the new items get OnAppearing
        /// after it. In-range items come first, then the header and the out-of-range favorites,
        /// which is the order AddAccessPoint's insert relies on.
        /// </summary>
        private void GetAccessPoints()
        {
            foreach (var accessPoint in AccessPoints)
            {
                accessPoint.OnDisappearing();
            }

            var filteredAccessPoints = new List<AccessPointListBaseItemViewModel>();

            filteredAccessPoints.AddRange(GetInRangeAccessPoints());
            filteredAccessPoints.AddRange(GetOutOfRangeAccessPoints());

            AccessPoints.ResetCollectionWith(filteredAccessPoints);

            foreach (var accessPoint in AccessPoints)
            {
                accessPoint.OnAppearing();
            }

            NotifyPropertyChanged(() => AccessPointsAvailable);
            NotifyPropertyChanged(() => FilterSummary);
        }

        /// <summary>
        /// Favorites are exempt from the RSSI check. The cap counts non-favorite in-range items
        /// already in AccessPoints. Example: MinRssiShown -80 rejects a non-favorite at -85 but
        /// accepts a favorite at -85, and MaxDevicesShown 5 with five non-favorites listed rejects
        /// a sixth. When FiltersActive is false, every device passes.
        /// </summary>
        private bool AccessPointPropertiesSatifiesFilters(int  rssi, FavoriteEnum favorite, bool ignoreFavoriteFilter = false,  bool ignoreRssiFilter = false,  bool ignoreMaxDeviceShownFilter = false)
        {
            var meetsFavoritesCriteria = true;
            if (!ignoreFavoriteFilter)
            {
                meetsFavoritesCriteria = !IsFilteringFavorite || favorite == FavoriteEnum.Favorite;
            }
            
            var meetsRssiCriteria = true;
            if (!ignoreRssiFilter && favorite != FavoriteEnum.Favorite)
            {
                meetsRssiCriteria = rssi >= MinRssiShown;
            }

            var meetsMaxDevicesCriteria = true;
            if (!ignoreMaxDeviceShownFilter)
            {
                meetsMaxDevicesCriteria = MaxDevicesShown == 0 || AccessPoints.Count(ap => ap is AccessPointListInRangeItemViewModel inRangeItem && inRangeItem.Favorite != FavoriteEnum.Favorite) < MaxDevicesShown;
            }

            return !FiltersActive || (meetsFavoritesCriteria && meetsRssiCriteria && meetsMaxDevicesCriteria);
        }

        private List<AccessPointListBaseItemViewModel> GetInRangeAccessPoints()
        {
            var filteredAccessPoints = new List<AccessPointListBaseItemViewModel>();

            // The cap is skipped here because AccessPoints still holds the old list during a
            // rebuild. The cap is applied with Take below instead.
            var inRangeAccessPoints = new List<AccessPointListInRangeItemViewModel>(ModelManager.Instance.AccessPoints.Where(ap => !(ap is OutOfRangeAccessPointModel) && AccessPointPropertiesSatifiesFilters(ap.RSSI, ap.Favorite, ignoreFavoriteFilter: false, ignoreRssiFilter: false, ignoreMaxDeviceShownFilter: true)).Select(ap => new AccessPointListInRangeItemViewModel(ap.Id)));
            // Under favorites-only every remaining item is a favorite and exempt, so no cap is
            // needed. Example: MaxDevicesShown 2 with 3 favorites and 4 others gives the 3
            // favorites first, then the first 2 others.
            if (FiltersActive && !IsFilteringFavorite && MaxDevicesShown != 0)
            {
                filteredAccessPoints.AddRange(inRangeAccessPoints.Where(ap => ap.Favorite == FavoriteEnum.Favorite));
                filteredAccessPoints.AddRange(inRangeAccessPoints.Where(ap => ap.Favorite != FavoriteEnum.Favorite).Take(MaxDevicesShown));
            }
            else
            {
                filteredAccessPoints.AddRange(inRangeAccessPoints);
            }

            return filteredAccessPoints;
        }

        /// <summary>
        /// Only favorites are shown out of range, and the header is added only when at least one
        /// exists, so an empty group never shows a header.
        /// </summary>
        private List<AccessPointListBaseItemViewModel> GetOutOfRangeAccessPoints()
        {
            var filteredAccessPoints = new List<AccessPointListBaseItemViewModel>();

            var outOfRangeFavoritedAccessPoints = ModelManager.Instance.AccessPoints.Where(ap => ap is OutOfRangeAccessPointModel && ap.Favorite == FavoriteEnum.Favorite).Select(ap => new AccessPointListOutOfRangeItemViewModel(ap.Id)).ToList();
            if (outOfRangeFavoritedAccessPoints.Any())
            {
                // Add Group Header
                filteredAccessPoints.Add(new AccessPointListOutOfRangeItemHeaderViewModel { Title = LocalizationService.LocalizeKey(OUT_OF_RANGE_FAVORITE_GROUP_HEADER_KEY) });

                // Add Group Items
                filteredAccessPoints.AddRange(outOfRangeFavoritedAccessPoints);
            }

            return filteredAccessPoints;
        }

        /// <summary>
        /// Out-of-range models are never added one at a time, so they appear only after a full
        /// rebuild. New in-range items go just before the header so they stay above the
        /// out-of-range group.
        /// </summary>
        private void AddAccessPoint(IAccessPointModel accessPoint)
        {
            if (!(accessPoint is OutOfRangeAccessPointModel) && AccessPointPropertiesSatifiesFilters(accessPoint.RSSI, accessPoint.Favorite, ignoreFavoriteFilter: false, ignoreRssiFilter: false, ignoreMaxDeviceShownFilter: false))
            {
                var headerViewModel = AccessPoints.FirstOrDefault(ap => ap is AccessPointListOutOfRangeItemHeaderViewModel);
                var accessPointBaseItemViewModel = new AccessPointListInRangeItemViewModel(accessPoint.Id);
                if (headerViewModel == null)
                {
                    // No out of range items at all, just append to the end
                    AccessPoints.Add(accessPointBaseItemViewModel);
                }
                else
                {
                    // Add the in range item right before the header
                    AccessPoints.Insert(AccessPoints.IndexOf(headerViewModel), accessPointBaseItemViewModel);
                }

                accessPointBaseItemViewModel.OnAppearing();
                NotifyPropertyChanged(() => AccessPointsAvailable);
            }
        }

        /// <summary>
        /// Matches by id across both in-range and out-of-range items. Removing the last
        /// out-of-range item also drops the now-empty group's header.
        /// </summary>
        private void RemoveAccessPoint(IAccessPointModel accessPoint)
        {
            var accessPointBaseItemViewModel = AccessPoints.FirstOrDefault(ap => ((ap as AccessPointListInRangeItemViewModel)?.Id == accessPoint.Id || (ap as AccessPointListOutOfRangeItemViewModel)?.Id == accessPoint.Id));
            if (accessPointBaseItemViewModel != null)
            {
                accessPointBaseItemViewModel.OnDisappearing();

                AccessPoints.Remove(accessPointBaseItemViewModel);
                if (accessPointBaseItemViewModel is AccessPointListOutOfRangeItemViewModel && !AccessPoints.Any(ap => ap is AccessPointListOutOfRangeItemViewModel))
                {
                    // We removed the last out of range item, now remove the header too
                    var headerViewModel = AccessPoints.FirstOrDefault(ap => ap is AccessPointListOutOfRangeItemHeaderViewModel);
                    if (headerViewModel != null)
                    {
                        AccessPoints.Remove(headerViewModel);
                    }
                }

                NotifyPropertyChanged(() => AccessPointsAvailable);
            }
        }

        /// <summary>
        /// Navigates to the connection page first and then records which device was chosen, along
        /// with its favorite state.
        /// </summary>
        private void ConnectToDevice(AccessPointListInRangeItemViewModel accessPoint, bool shouldConnectImmediately)
        {
            NavigationService.Navigate<DeviceConnectionNavigationRequest>(new DeviceConnectionNavigationRequest { DeviceId = accessPoint.Id, DeviceName = accessPoint.Name, ShouldConnectImmediately = shouldConnectImmediately });
            Tracker.TrackEvent(new AccessPointSelectTelemetryEvent(accessPoint.Id, false, accessPoint.Name, accessPoint.Favorite));
        }
    }
}
