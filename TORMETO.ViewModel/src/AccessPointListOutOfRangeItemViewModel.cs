/*
 * Shows an out-of-range access point as a list row with its name and favorite state. These values
 * are read once from ModelManager when the row is constructed and are not updated afterwards.
 * Toggling the favorite saves the new value through ModelManager and reports it to telemetry.
 */
using System;
using System.Linq;

using TORMETO.Model;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    /// <summary>
    /// View Model for list item in category: "out of range" on <see cref="AccessPointsListPage" />.
    /// </summary>
    public class AccessPointListOutOfRangeItemViewModel : AccessPointListBaseItemViewModel
    {
        #region Public Properties

        public Guid Id { get; }

        #endregion

        #region Public Bindable Properties

        /// <summary>
        /// A plain auto-property without change notification, which only gets its value in the
        /// constructor.
        /// </summary>
        public string Name { get; private set; }

        public FavoriteEnum Favorite
        {
            get => _favorite;
            private set => SetProperty(ref _favorite, value);
        }
        private FavoriteEnum _favorite;

        /// <summary>
        /// Gets a Command that toggles if the accessPoint is favorite or not.
        /// </summary>
        public Command ToggleFavoriteCommand
        {
            get => new Command(async () =>
            {
                // The same toggle as on the in-range row, but without the auto-connect check.
                Favorite = Favorite == FavoriteEnum.None ? FavoriteEnum.Favorite : FavoriteEnum.None;

                // save new favorite value
                await ModelManager.Instance.SetFavoriteForAccessPointAsync(Id, Favorite);

                Tracker.TrackEvent(new DeviceFavoriteTelemetryEvent(Id, ModelManager.Instance.IsSimulationMode, Name, Favorite));
            });
        }

        #endregion

        #region Constructors

        public AccessPointListOutOfRangeItemViewModel(Guid accessPointId)
        {
            // First throws when the id is not among ModelManager's access points. The model itself
            // is not kept, so later changes to it never reach this row.
            var accessPoint = ModelManager.Instance.AccessPoints.First(ap => ap.Id == accessPointId);

            Id = accessPointId;
            Name = accessPoint.Name;
            Favorite = accessPoint.Favorite; 
        }

        #endregion
    }
}
