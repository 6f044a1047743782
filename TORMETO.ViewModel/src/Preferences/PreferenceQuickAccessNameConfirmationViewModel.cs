/*
 * Lets the user confirm a name for a new preference built from a set of captured modification
 * rows, checking that the name is neither blank nor already used. On confirm it re-validates, asks
 * ModelManager to create the preference from the connected device with the trimmed name and a list
 * of modification models, records telemetry, and dismisses the dialog. The flat rows are regrouped
 * by kind, and blind level and rotation share one blinds model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TORMETO.Model;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.ViewModel.Navigation.Request;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceQuickAccessNameConfirmationViewModel : BaseViewModel
    {
        private string _name;
        private IEnumerable<PreferenceListItemModificationViewModel> PreferenceModifications { get; }
        private ValidationEnum _validation;

        public string Name
        {
            get => _name;
            // ValidateName is passed to SetProperty as a callback, so the Validation state can
            // follow edits to the name.
            set => SetProperty(ref _name, value, nameof(Name), ValidateName);
        }

        public ValidationEnum Validation
        {
            get => _validation;
            set => SetProperty(ref _validation, value, nameof(Validation));
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Validation is recomputed here because the constructor writes _name directly,
                    // so nothing may have validated the starting name. It also catches a
                    // preference with this name added since the last edit.
                    ValidateName();
                    if (Validation is ValidationEnum.Valid)
                    {
                        // Creation is awaited before telemetry and navigation, so a failure here
                        // skips both. The name is trimmed the same way as in ValidateName, so the
                        // stored name is the one that was checked.
                        await ModelManager.Instance.CreatePreferenceModelFromConnectedDevice(Name.Trim(), CreateModificationModelList());
                        Tracker.TrackEvent(new AddPreferenceTelemetryEvent());
                        NavigationService.Navigate(new DismissQuickAccessNameConfirmationNavigationRequest());
                    }
                });
            }
        }

        public PreferenceQuickAccessNameConfirmationViewModel(string name, IEnumerable<PreferenceListItemModificationViewModel> preferenceModifications)
        {
            // A null name becomes an empty string, so the Trim calls in ValidateName and
            // ConfirmCommand never see null.
            _name = name?.Trim() ?? string.Empty;
            PreferenceModifications = preferenceModifications;
        }

        private void ValidateName()
        {
            // Blank is tested first, so a whitespace-only name reports Empty, never Duplicate. The
            // duplicate test compares the trimmed input with stored names using exact,
            // case-sensitive equality: "Office " matches an existing "Office", but "office" does
            // not.
            if (Name.Trim() == string.Empty)
            {
                Validation = ValidationEnum.Empty;
            }
            else if (ModelManager.Instance.Preferences.Any(p => p.Name == Name.Trim()))
            {
                Validation = ValidationEnum.Duplicate;
            }
            else
            {
                Validation = ValidationEnum.Valid;
            }
        }

        private IList<IModificationModel> CreateModificationModelList()
        {
            var result = new List<IModificationModel>();

            // Each light, temperature or fan row becomes its own model with one item. Rows of any
            // other type match no case and are dropped.
            foreach (var p in PreferenceModifications)
            {
                switch (p.ModificationType)
                {
                    case PreferenceModificationEnum.LightIntensity:
                        result.Add(new LightsModificationModel(new List<IModificationItemModel>(new[] { new TORMETO.Model.Shared.Preferences.Modifications.Items.LightIntensityModificationItemModel { Value = p.Value } })));
                        break;

                    case PreferenceModificationEnum.TemperatureSetpoint:
                        result.Add(new TemperatureModificationModel(new List<IModificationItemModel>(new[] { new TORMETO.Model.Shared.Preferences.Modifications.Items.TemperatureAbsoluteSetpointModificationItemModel { Value = p.Value } })));
                        break;

                    case PreferenceModificationEnum.TemperatureSetpointRelative:
                        result.Add(new TemperatureModificationModel(new List<IModificationItemModel>(new[] { new TORMETO.Model.Shared.Preferences.Modifications.Items.TemperatureRelativeSetpointModificationItemModel { Value = p.Value } })));
                        break;

                    case PreferenceModificationEnum.FanSpeed:
                        result.Add(new FanModificationModel(new List<IModificationItemModel>(new[] { new TORMETO.Model.Shared.Preferences.Modifications.Items.FanSpeedModificationItemModel { Value = p.Value } })));
                        break;

                    case PreferenceModificationEnum.BlindLevel:
                        // Blind level and rotation go into one BlindsModificationModel. The first
                        // blind row creates it and later blind rows append to it. For example,
                        // rows BlindLevel 40 then BlindRotation 10 give one blinds model whose
                        // items are level 40 and rotation 10, in row order.
                        if (result.Any(m => m is BlindsModificationModel))
                        {
                            result.First(m => m is BlindsModificationModel).Items.Add(new TORMETO.Model.Shared.Preferences.Modifications.Items.BlindLevelModificationItemModel { Value = p.Value });
                        }
                        else
                        {
                            result.Add(new BlindsModificationModel(new List<IModificationItemModel>(new[] { new TORMETO.Model.Shared.Preferences.Modifications.Items.BlindLevelModificationItemModel { Value = p.Value } })));
                        }
                        break;

                    case PreferenceModificationEnum.BlindRotation:
                        if (result.Any(m => m is BlindsModificationModel))
                        {
                            result.First(m => m is BlindsModificationModel).Items.Add(new TORMETO.Model.Shared.Preferences.Modifications.Items.BlindRotationModificationItemModel { Value = p.Value });
                        }
                        else
                        {
                            result.Add(new BlindsModificationModel(new List<IModificationItemModel>(new[] { new TORMETO.Model.Shared.Preferences.Modifications.Items.BlindRotationModificationItemModel { Value = p.Value } })));
                        }

                        break;
                }
            }

            return result;
        }
    }
}
