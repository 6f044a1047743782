/*
 * Edits the fan speed stored in one preference instead of the live device. The adapter is keyed by
 * PreferenceId. Speed changes replace the preference's fan modification with a single speed item,
 * and discarding removes it and resets the speed to 50. HasChange is set before each awaited call
 * so the view updates at once, and it is put back to its earlier value if the call throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Interfaces;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.ViewModel.Sections.Fan.Devices;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections.Fan.Preferences
{
    public class PreferenceFanAnalogSectionViewModel : BaseFanSectionViewModel<FanModificationModel>, IDiscardable
    {
        /// <summary>
        /// The speed shown when a preference has no fan modification, both at construction and
        /// after a discard.
        /// </summary>
        public const double SPEED_DEFAULT = 50;

        public Guid PreferenceId { get; }

        private bool _hasChange;
        public bool HasChange
        {
            get => _hasChange;
            set => SetProperty(ref _hasChange, value);
        }

        private PreferenceSectionModelAdapter<FanModificationModel> _sectionModelAdapter;
        protected override ISectionModelAdapter<FanModificationModel> SectionModelAdapter
        {
            get
            {
                if (_sectionModelAdapter == null)
                {
                    // PreferenceId must already be set when this first runs, which is why the
                    // constructor assigns it before touching SectionModelAdapter.
                    _sectionModelAdapter = new PreferenceSectionModelAdapter<FanModificationModel>(PreferenceId, Refresh);
                }
                return _sectionModelAdapter;
            }
        }

        public override bool LiveSpeedGreaterThanZero => LiveSpeed > 0;

        public PreferenceFanAnalogSectionViewModel(Guid preferenceId)
        {
            PreferenceId = preferenceId;
            // Any existing modification item marks the preference as changed.
            HasChange = SectionModelAdapter.GetModel().Items.Any();

            Speed = SPEED_DEFAULT;
        }

        public ICommand DiscardChangeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Saved so a failed discard can restore the flag.
                    var oldHasChange = HasChange;
                    try
                    {
                        HasChange = false;
                        await ModelManager.Instance.DiscardPreferenceModificationAsync<FanModificationModel>(PreferenceId, true);
                        Tracker.TrackEvent(new PreferenceSectionValueDiscardedTelemetryEvent(DeviceSectionEnum.Fan));

                        // The speed is reset only after the discard and telemetry both succeed;
                        // any exception skips it and leaves Speed unchanged.
                        Speed = SPEED_DEFAULT;
                    }
                    catch (Exception)
                    {
                        HasChange = oldHasChange;
                    }
                });
            }
        }

        protected void Refresh(FanModificationModel fanModificationModel)
        {
            foreach (var item in fanModificationModel.Items)
            {
                if (item is FanSpeedModificationItemModel fanSpeeditem)
                {
                    // Only fan speed items are applied; if several are present, the last one wins. The live
                    // speed goes through HandleSpeedChanging so the fan images that follow it are told too.
                    HandleSpeedChanging(Speed = fanSpeeditem.IntValue);
                }
            }
        }

        /// <summary>
        /// Speed is set to the new value before the upsert and stays there even if the upsert
        /// fails; only HasChange is rolled back.
        /// </summary>
        protected override async Task HandleSpeedChanged(double speed)
        {
            var oldHasChange = HasChange;
            try
            {
                //set to the now preference modification
                Speed = speed;
                HasChange = true;
                //update preference modification
                await ModelManager.Instance.UpsertPreferenceModificationAsync(PreferenceId, CreateFanModificationModel(speed));

                Tracker.TrackEvent(new PreferenceSectionValueChangedTelemetryEvent(PreferenceModificationEnum.FanSpeed, speed));
            }
            catch (Exception)
            {
                HasChange = oldHasChange;
            }
        }

        /// <summary>
        /// Builds a modification holding exactly one speed item; Convert.ToInt32 rounds half to
        /// even, so 72.5 is stored as 72.
        /// </summary>
        private FanModificationModel CreateFanModificationModel(double speed)
        {
            var items = new List<IModificationItemModel>
            {
                new FanSpeedModificationItemModel
                {
                    Value = Convert.ToInt32(speed)
                }
            };
            return new FanModificationModel(items);
        }
    }
}
