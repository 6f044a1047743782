/*
 * Wraps one access point from ModelManager as an in-range list row and exposes its name, RSSI and
 * favorite state for binding. The constructor copies a snapshot of these values, and while events
 * are registered, the model's PropertyChanged keeps them current. The model is held only through a
 * weak reference, so each use first checks that it is still alive. Toggling the favorite saves the
 * new value through ModelManager and, outside simulation mode, may open the auto-connect
 * information page.
 */
using System;
using System.ComponentModel;
using System.Linq;

using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.ViewModel.Navigation.Request;

using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    /// <summary>
    /// View Model for list item in category: "in range" on <see cref="AccessPointsListPage" />.
    /// </summary>
    public class AccessPointListInRangeItemViewModel : AccessPointListBaseItemViewModel
    {
        #region Private Properties

        /// <summary>
        /// Weak reference to <see cref="IAccessPointModel"/> that provides properties.
        /// </summary>
        private readonly WeakReference<IAccessPointModel> _accessPoint;

        #endregion

        #region Private Bindable Properties

        private int _rssi;

        /// <summary>
        /// private field of publicly exported property <see cref="Name"/>.
        /// </summary>
        private string _name;

        /// <summary>
        /// private field of publicly exported property <see cref="Favorite"/>.
        /// </summary>
        private FavoriteEnum _favorite;

        #endregion

        #region Public Properties

        public Guid Id { get; }

        #endregion

        #region Public Bindable Properties

        public string Name
        {
            get => _name;
            private set => SetProperty(ref _name, value);
        }

        public int RSSI
        {
            get => _rssi;
            private set => SetProperty(ref _rssi, value);
        }

        public FavoriteEnum Favorite
        {
            get => _favorite;
            private set => SetProperty(ref _favorite, value);
        }

        /// <summary>
        /// Gets a Command that toggles if the accessPoint is favorite or not.
        /// </summary>
        public Command ToggleFavoriteCommand
        {
            get => new Command(async () =>
            {
                // None becomes Favorite, and any other value becomes None. The local property
                // changes before the save is awaited.
                Favorite = Favorite == FavoriteEnum.None ? FavoriteEnum.Favorite : FavoriteEnum.None;

                // save new favorite value
                await ModelManager.Instance.SetFavoriteForAccessPointAsync(Id, Favorite);

                // if favorite auto connect is activated
                // open auto connect information page if this is at least the second favorite
                if (!ModelManager.Instance.IsSimulationMode &&
                    PersistenceManager.Instance.PreferedAutoConnectionMethod == AutoConnectionEnum.FirstDeviceFound &&
                    Favorite == FavoriteEnum.Favorite &&
                    ModelManager.Instance.AccessPoints.Count(ap => ap.Favorite == FavoriteEnum.Favorite) > 1)
                {
                    // Reached only outside simulation mode, with FirstDeviceFound as the
                    // auto-connect method, right after this point was marked as favorite, and when
                    // the model, read after the save has completed, reports more than one
                    // favorite. For example, a count of 2 opens the page and a count of 1 does
                    // not.
                    NavigationService.Navigate(new AutoConnectInformationNavigationRequest(Id));
                }

                // Tracked in both toggle directions, always with the new value.
                Tracker.TrackEvent(new DeviceFavoriteTelemetryEvent(Id, ModelManager.Instance.IsSimulationMode, Name, Favorite));
            });
        }

        #endregion

        #region Constructors

        public AccessPointListInRangeItemViewModel(Guid accessPointId)
        {
            // First throws InvalidOperationException when no access point has this id, so the id
            // must exist in ModelManager when the row is built.
            _accessPoint = new WeakReference<IAccessPointModel>(ModelManager.Instance.AccessPoints.First(ap => ap.Id == accessPointId));
            if (_accessPoint.TryGetTarget(out var accessPoint))
            {
                Id = accessPointId;
                // Initial snapshot only; later changes arrive through AccessPoint_PropertyChanged.
                Name = accessPoint.Name;
                RSSI = accessPoint.RSSI;
                Favorite = accessPoint.Favorite; 
            }
        }

        #endregion

        #region Overrides of BaseViewModel

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            // Subscribing and unsubscribing both go through the same weak reference. If the model
            // has already been collected, there is nothing to attach to or detach from.
            if (_accessPoint.TryGetTarget(out var accessPoint))
            {
                accessPoint.PropertyChanged += AccessPoint_PropertyChanged;
            }
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            if (_accessPoint.TryGetTarget(out var accessPoint))
            {
                accessPoint.PropertyChanged -= AccessPoint_PropertyChanged;
            }
        }

        #endregion

        #region Private Methods

        private void AccessPoint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events that arrive after the model is collected are ignored. Only Name, RSSI and
            // Favorite are copied, and any other property name leaves the row unchanged.
            if (_accessPoint.TryGetTarget(out var accessPoint))
            {
                switch (e.PropertyName)
                {
                    // track all properties that should trigger UI changes
                    case nameof(IAccessPointModel.Name):
                        Name = accessPoint.Name;
                        break;
                    case nameof(IAccessPointModel.RSSI):
                        RSSI = accessPoint.RSSI;
                        break;
                    case nameof(IAccessPointModel.Favorite):
                        Favorite = accessPoint.Favorite;
                        break;
                }
            }
        }

        #endregion
    }
}
