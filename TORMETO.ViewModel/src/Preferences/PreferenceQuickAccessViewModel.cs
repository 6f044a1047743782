/*
 * Builds the quick-access list of preference rows from ModelManager's preferences and the
 * connected device. The list has an apply header followed by saved preferences that have
 * modifications, then a create header and a creatable row prefilled from the device's current
 * lights, temperature, fan and blinds. Selecting an applyable row applies it when not busy and
 * connected, then runs the post-apply callback. Any other selection runs that row's own
 * SelectedCommand. The list follows ModelManager.Instance.Preferences through a CollectionChanged
 * handler attached in RegisterEvents and detached in UnregisterEvents: additions are inserted in
 * place, and any other change rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using TORMETO.Model;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Util;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceQuickAccessViewModel : BaseViewModel
    {
        private const string NEW_PREFERENCE_NAME_KEY = "preference_page_default_name";
        private const string PREFERENCE_LIST_HEADER_CREATE_KEY = "device_page_preference_overlay_list_create_header";
        private const string PREFERENCE_LIST_HEADER_APPLY_KEY = "device_page_preference_overlay_list_apply_header";

        /// <summary>
        /// Runs only after a successful apply path, not when a row's own SelectedCommand is
        /// executed. It may be null.
        /// </summary>
        private readonly Action _postApplyCallback;

        private ObservableRangeCollection<BasePreferenceListItemViewModel> _preferences;

        public ObservableRangeCollection<BasePreferenceListItemViewModel> Preferences
        {
            get => _preferences;
            private set => SetProperty(ref _preferences, value, nameof(Preferences));
        }

        public bool PreferencesAvailable
        {
            get => Preferences.Any();
        }

        /// <summary>
        /// Applying needs an idle view model and a connected device. Otherwise the selection falls
        /// through to the row's own command.
        /// </summary>
        private bool CanApplyPreference => !IsBusy && ModelManager.Instance.IsConnected;

        public ICommand SelectedCommand
        {
            get
            {
                return new Command<BasePreferenceListItemViewModel>(async (vm) =>
                {
                    // An applyable row is still routed to the else branch when CanApplyPreference
                    // is false, so its own SelectedCommand runs instead of an apply.
                    if (vm is PreferenceApplyableListItemViewModel pm && CanApplyPreference)
                    {
                        // IsBusy stays true for the whole await, so a second tap during ApplyAsync
                        // fails CanApplyPreference and does not start another apply.
                        IsBusy = true;
                        await pm.ApplyAsync();
                        IsBusy = false;
                        _postApplyCallback?.Invoke();
                    }
                    else
                    {
                        vm.SelectedCommand.Execute(null);
                    }
                });
            }
        }

        public PreferenceQuickAccessViewModel(Action postApplyCallback)
        {
            _postApplyCallback = postApplyCallback;
            _preferences = new ObservableRangeCollection<BasePreferenceListItemViewModel>(CreatePreferenceListItemsViewModels());
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            ModelManager.Instance.Preferences.CollectionChanged += Preferences_CollectionChanged;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ModelManager.Instance.Preferences.CollectionChanged -= Preferences_CollectionChanged;
        }

        private void Preferences_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are patched in place. Removals, replacements, moves and resets all
            // rebuild the list from the model.
            if (e.Action is NotifyCollectionChangedAction.Add)
            {
                var newPreferences = e.NewItems?.Cast<TORMETO.Model.Shared.Preferences.PreferenceModel>() ?? Enumerable.Empty<TORMETO.Model.Shared.Preferences.PreferenceModel>();

                foreach (var p in newPreferences)
                {
                    // If the list has no applyable rows yet, it has no apply header either, so one
                    // is inserted at the top first.
                    if (!Preferences.Any(p => p is PreferenceApplyableListItemViewModel))
                    {
                        Preferences.Insert(0, CreatePreferenceHeaderListItemViewModel(LocalizationService.LocalizeKey(PREFERENCE_LIST_HEADER_APPLY_KEY)));
                    }

                    // The list always ends with the create header and the creatable row, so Count
                    // - 2 places each new preference just before them. For example, with
                    // [applyHeader, A, createHeader, creatable] (count 4) the new row goes in at
                    // 2, after A. Starting from [createHeader, creatable], the header insert gives
                    // count 3, and the row goes in at 1.
                    Preferences.Insert(Preferences.Count - 2, CreatePreferenceApplyableListItemViewModel(p));
                }
            }
            else
            {
                // A full rebuild also re-reads the connected device, so the creatable row reflects
                // its current state.
                Preferences.ResetCollectionWith(CreatePreferenceListItemsViewModels());
            }

            // PreferencesAvailable is computed from the collection and has no setter, so its
            // change must be announced by hand.
            NotifyPropertyChanged(nameof(PreferencesAvailable));
        }

        private IEnumerable<BasePreferenceListItemViewModel> CreatePreferenceListItemsViewModels()
        {
            var result = new List<BasePreferenceListItemViewModel>();

            // The query is deferred, so Any and AddRange each enumerate it. Only preferences with
            // at least one modification get a row, and the apply header appears only when there is
            // one or more.
            var preferencesWithModifications = ModelManager.Instance.Preferences.Where(p => p.Modifications.Any()).Select(p => CreatePreferenceApplyableListItemViewModel(p));
            if (preferencesWithModifications.Any())
            {
                result.Add(CreatePreferenceHeaderListItemViewModel(LocalizationService.LocalizeKey(PREFERENCE_LIST_HEADER_APPLY_KEY)));
                result.AddRange(preferencesWithModifications);
            }

            // These two rows are added unconditionally and last, which is the layout the Count - 2
            // insertion depends on.
            result.Add(CreatePreferenceHeaderListItemViewModel(LocalizationService.LocalizeKey(PREFERENCE_LIST_HEADER_CREATE_KEY)));
            result.Add(CreatePreferenceCreatableListItemViewModel());
            return result;
        }

        private PreferenceHeaderListItemViewModel CreatePreferenceHeaderListItemViewModel(string header)
        {
            return new PreferenceHeaderListItemViewModel
            {
                Name = header,
            };
        }

        private PreferenceCreatableListItemViewModel CreatePreferenceCreatableListItemViewModel()
        {
            // The device's name and subsystem states are read as they are now, so the creatable
            // row is a snapshot of the device at build time.
            var device = ModelManager.Instance.ConnectedDevice;
            var preference = new PreferenceCreatableListItemViewModel
            {
                Name = $"{device.Name} {LocalizationService.LocalizeKey(NEW_PREFERENCE_NAME_KEY)}"
            };

            var preferenceModifications = new List<PreferenceListItemModificationViewModel>();

            if (device.GlobalLights != null)
            {
                preferenceModifications.Add(new PreferenceListItemModificationViewModel
                {
                    ModificationType = PreferenceModificationEnum.LightIntensity,
                    StringValue = device.GlobalLights.Intensity.ToString(),
                    Value = device.GlobalLights.Intensity
                });
            }

            if (device.Temperature != null)
            {
                // The relative flag is passed to both conversions below, so a relative setpoint is
                // converted as a relative value rather than an absolute temperature.
                var isRelative = device.Temperature.SetpointMode == TemperatureSetpointModeEnum.Relative;
                var temperatureType = isRelative ?
                    PreferenceModificationEnum.TemperatureSetpointRelative :
                    PreferenceModificationEnum.TemperatureSetpoint;

                // Value is stored in Celsius, matching what the applyable rows expect. StringValue
                // converts it again into the user's preferred unit and formats it with the 0.5
                // arguments.
                var temperatureDecimal = TemperatureHelper.ConvertTemperature(device.Temperature.Setpoint, device.Temperature.TemperatureUnit, TemperatureUnitEnum.Celsius, isRelative);
                preferenceModifications.Add(new PreferenceListItemModificationViewModel
                {
                    ModificationType = temperatureType,
                    StringValue = TemperatureHelper.FormatTemperatureAsString(TemperatureHelper.ConvertTemperature(temperatureDecimal, TemperatureUnitEnum.Celsius, PersistenceManager.Instance.PreferedTemperatureUnit, isRelative), 0.5, 0.5, isRelative),
                    Value = temperatureDecimal
                });
            }

            if (device.Fan != null)
            {
                var fan = new PreferenceListItemModificationViewModel
                {
                    ModificationType = PreferenceModificationEnum.FanSpeed
                };

                // In analog mode the speed is used as is for both the value and the text.
                if (device.Fan.Mode == FanModeEnum.Analog)
                {
                    fan.StringValue = device.Fan.Speed.ToString();
                    fan.Value = device.Fan.Speed;
                }
                else
                {
                    // In other modes the speed is a step number that is mapped to a level: 1 to
                    // 33, 2 to 67, 3 to 100, and any other step to 0. For example, step 2 shows
                    // "67" and stores 67.
                    switch (device.Fan.Speed)
                    {
                        case 1:
                            fan.StringValue = "33";
                            fan.Value = 33;
                            break;
                        case 2:
                            fan.StringValue = "67";
                            fan.Value = 67;
                            break;
                        case 3:
                            fan.StringValue = "100";
                            fan.Value = 100;
                            break;
                        default:
                            fan.StringValue = "0";
                            fan.Value = 0;
                            break;
                    }
                }

                preferenceModifications.Add(fan);
            }

            if (device.GlobalBlinds != null)
            {
                preferenceModifications.Add(new PreferenceListItemModificationViewModel
                {
                    ModificationType = PreferenceModificationEnum.BlindLevel,
                    StringValue = device.GlobalBlinds.Level.ToString(),
                    Value = device.GlobalBlinds.Level
                });

                // Level is always captured, but rotation is added only when the blind
                // configuration is not Control.
                if (device.GlobalBlinds.BlindConfiguration != BlindConfigurationEnum.Control)
                {
                    preferenceModifications.Add(new PreferenceListItemModificationViewModel
                    {
                        ModificationType = PreferenceModificationEnum.BlindRotation,
                        StringValue = device.GlobalBlinds.Rotation.ToString(),
                        Value = device.GlobalBlinds.Rotation
                    });
                }
            }

            // Rows are ordered by the numeric value of the modification type, so both kinds of row
            // list their modifications in the same order whatever order they were built in.
            preference.PreferenceModifications = preferenceModifications.OrderBy(pm => pm.ModificationType);

            return preference;
        }

        private PreferenceApplyableListItemViewModel CreatePreferenceApplyableListItemViewModel(TORMETO.Model.Shared.Preferences.PreferenceModel preferenceModel)
        {
            var preference = new PreferenceApplyableListItemViewModel
            {
                Id = preferenceModel.Id,
                Name = preferenceModel.Name,
            };

            var preferenceModifications = new List<PreferenceListItemModificationViewModel>();
            // Each item of each modification model becomes its own row, flattening the grouping,
            // so a blinds model with level and rotation yields two rows.
            foreach (var m in preferenceModel.Modifications)
            {
                foreach (var i in m.Items)
                {
                    var pm = new PreferenceListItemModificationViewModel
                    {
                        ModificationType = i.ModificationType,
                        Value = i.Value
                    };

                    // Temperature items hold Celsius values and are converted to the preferred
                    // unit only for display. Value keeps the Celsius number. Absolute and relative
                    // setpoints differ only in the relative flag passed to conversion and
                    // formatting.
                    if (pm.ModificationType is PreferenceModificationEnum.TemperatureSetpoint)
                    {
                        var temperature = TemperatureHelper.ConvertTemperature(Convert.ToDouble(i.Value), TemperatureUnitEnum.Celsius, PersistenceManager.Instance.PreferedTemperatureUnit, false);
                        pm.StringValue = TemperatureHelper.FormatTemperatureAsString(temperature, 0.5, 0.5, false);
                    }
                    else if (pm.ModificationType is PreferenceModificationEnum.TemperatureSetpointRelative)
                    {
                        var temperature = TemperatureHelper.ConvertTemperature(Convert.ToDouble(i.Value), TemperatureUnitEnum.Celsius, PersistenceManager.Instance.PreferedTemperatureUnit, true);
                        pm.StringValue = TemperatureHelper.FormatTemperatureAsString(temperature, 0.5, 0.5, true);
                    }
                    else
                    {
                        pm.StringValue = i.Value.ToString();
                    }

                    preferenceModifications.Add(pm);
                }
            }

            preference.PreferenceModifications = preferenceModifications.OrderBy(pm => pm.ModificationType);

            return preference;
        }
    }
}
