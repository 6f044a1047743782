/*
 * Keeps a list of item view models that mirrors the preferences held by ModelManager, turning each
 * preference's modification items into display strings. The list is built once in the constructor
 * and then kept in step by the CollectionChanged handler while events are registered. After the
 * page has disappeared once, every later OnAppearing rebuilds the whole list from the model.
 * Adding a preference detaches the handler, stores a model with a fresh Guid and a localized
 * default name, and navigates to that preference flagged as new. PreferencesAvailable is computed
 * from the list, so it is re-notified by hand after each change.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using TORMETO.Model;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Shared.Util;
using TORMETO.ViewModel.Navigation.Request;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceListViewModel : BaseViewModel
    {
        #region Fields and Constants

        private const string NEW_PREFERENCE_NAME_KEY = "preference_page_default_name";
        /// <summary>
        /// Starts false, so the first OnAppearing keeps the list built by the constructor; once set
        /// by OnDisappearing it is never cleared, so every later appearance rebuilds.
        /// </summary>
        private bool _shouldRefreshList;
        private ObservableRangeCollection<PreferenceEditableListItemViewModel> _preferences;

        #endregion

        #region Properties

        public ObservableRangeCollection<PreferenceEditableListItemViewModel> Preferences
        {
            get => _preferences;
            private set => SetProperty(ref _preferences, value);
        }

        /// <summary>
        /// Computed on each read with no backing field, so code that changes Preferences must raise
        /// NotifyPropertyChanged for it.
        /// </summary>
        public bool PreferencesAvailable => Preferences.Any();

        #endregion

        #region Commands

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand AddPreferenceCommand => new Command(async () =>
        {
            try
            {
                // Detached first so the model's Add event does not append the new item to this
                // list; on success it stays detached, and the list relies on the
                // _shouldRefreshList rebuild when the page appears again.
                ModelManager.Instance.Preferences.CollectionChanged -= Preferences_CollectionChanged;
                var newPreferenceId = Guid.NewGuid();
                await ModelManager.Instance.AddPreferenceAsync(new PreferenceModel
                {
                    Id = newPreferenceId,
                    Name = LocalizationService.LocalizeKey(NEW_PREFERENCE_NAME_KEY)
                });
                Tracker.TrackEvent(new AddPreferenceTelemetryEvent());
                // The true flag marks the preference as new, which is what lets the name page
                // delete it on cancel.
                NavigationService.Navigate(new PreferenceNavigationRequest(newPreferenceId, true));
            }
            catch (Exception)
            {
                // Only a failed add re-attaches the handler here, so the list keeps tracking the
                // model while no navigation happens.
                ModelManager.Instance.Preferences.CollectionChanged += Preferences_CollectionChanged;
            }
        });

        /// <summary>
        /// Hands off to the item's own SelectedCommand; a null parameter would throw here.
        /// </summary>
        public ICommand EditPreferenceCommand => new Command<PreferenceEditableListItemViewModel>(vm => { vm.SelectedCommand.Execute(null); });

        #endregion

        #region Constructor

        public PreferenceListViewModel()
        {
            _preferences =
                new ObservableRangeCollection<PreferenceEditableListItemViewModel>(ModelManager.Instance.Preferences
                    .Select(p => CreatePreferenceEditableListItemViewModel(p)));
        }

        #endregion

        #region Lifecycle

        public override void OnAppearing()
        {
            base.OnAppearing();

            if (_shouldRefreshList)
            {
                // ResetCollectionWith swaps in the full contents at once instead of applying
                // per-item changes.
                Preferences.ResetCollectionWith(ModelManager.Instance.Preferences
                    .Select(p => CreatePreferenceEditableListItemViewModel(p)));
                NotifyPropertyChanged(nameof(PreferencesAvailable));
            }
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            ModelManager.Instance.Preferences.CollectionChanged += Preferences_CollectionChanged;
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            _shouldRefreshList = true;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();
            ModelManager.Instance.Preferences.CollectionChanged -= Preferences_CollectionChanged;
        }

        #endregion

        #region Event Handlers

        private void Preferences_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // A null NewItems is treated as an empty batch, so no item is added.
                    foreach (var activity in e.NewItems?.Cast<PreferenceModel>() ?? Enumerable.Empty<PreferenceModel>())
                    {
                        Preferences.Add(CreatePreferenceEditableListItemViewModel(activity));
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var oldPreference in e.OldItems?.Cast<PreferenceModel>() ?? Enumerable.Empty<PreferenceModel>())
                    {
                        // Matches by Id because the list holds view models, not the removed
                        // models; First throws InvalidOperationException if no item has that Id.
                        Preferences.Remove(
                            Preferences.First(p => p?.Id == oldPreference.Id));
                    }

                    break;
                // Reset, Replace, Move and any other action rebuild the whole list from the model
                // instead of being mapped item by item.
                default:
                    Preferences.ResetCollectionWith(ModelManager.Instance.Preferences
                        .Select(p => CreatePreferenceEditableListItemViewModel(p)));
                    break;
            }
            NotifyPropertyChanged(nameof(PreferencesAvailable));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Flattens the items of every modification into one list, formatting temperature setpoints in
        /// the preferred unit and other values with ToString.
        /// </summary>
        private PreferenceEditableListItemViewModel CreatePreferenceEditableListItemViewModel(
            PreferenceModel preferenceModel)
        {
            // Id is copied so that the Remove case in the change handler can find this item again.
            var preferenceEditableListItemViewModel = new PreferenceEditableListItemViewModel
            {
                Id = preferenceModel.Id,
                Name = preferenceModel.Name
            };

            var preferenceListItemModificationViewModels = new List<PreferenceListItemModificationViewModel>();

            // Items from all modifications end up in one flat list, in modification order and then
            // item order.
            foreach (var modificationModel in preferenceModel.Modifications)
            {
                foreach (var modificationItem in modificationModel.Items)
                {
                    var preferenceListItemModificationViewModel = new PreferenceListItemModificationViewModel
                    {
                        ModificationType = modificationItem.ModificationType, Value = modificationItem.Value
                    };

                    if (preferenceListItemModificationViewModel.ModificationType ==
                        PreferenceModificationEnum.TemperatureSetpoint)
                    {
                        // Stored setpoints are in Celsius; the last flag differs between absolute
                        // and relative conversion and formatting, and the 0.5 arguments are passed
                        // the same for both.
                        var temperature = TemperatureHelper.ConvertTemperature(
                            Convert.ToDouble(modificationItem.Value), TemperatureUnitEnum.Celsius,
                            PersistenceManager.Instance.PreferedTemperatureUnit, false);
                        preferenceListItemModificationViewModel.StringValue =
                            TemperatureHelper.FormatTemperatureAsString(temperature, 0.5, 0.5, false);
                    }
                    else if (preferenceListItemModificationViewModel.ModificationType ==
                             PreferenceModificationEnum.TemperatureSetpointRelative)
                    {
                        var temperature = TemperatureHelper.ConvertTemperature(
                            Convert.ToDouble(modificationItem.Value), TemperatureUnitEnum.Celsius,
                            PersistenceManager.Instance.PreferedTemperatureUnit, true);
                        preferenceListItemModificationViewModel.StringValue =
                            TemperatureHelper.FormatTemperatureAsString(temperature, 0.5, 0.5, true);
                    }
                    else
                    {
                        // Every other modification type is shown through the value's ToString.
                        preferenceListItemModificationViewModel.StringValue =
                            modificationItem.Value.ToString();
                    }

                    preferenceListItemModificationViewModels.Add(preferenceListItemModificationViewModel);
                }
            }

            // Sorted by the enum's value; OrderBy is stable, so items with the same type keep the
            // order in which they were flattened.
            preferenceEditableListItemViewModel.PreferenceModifications =
                preferenceListItemModificationViewModels.OrderBy(pm => pm.ModificationType);

            return preferenceEditableListItemViewModel;
        }

        #endregion
    }
}
