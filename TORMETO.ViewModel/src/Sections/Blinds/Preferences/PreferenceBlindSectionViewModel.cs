/*
 * Edits the blind level and rotation stored for one preference, identified by PreferenceId. The
 * constructor and Refresh read the stored modification items, and HasLevelChange and
 * HasRotationChange record which of the two values the preference actually sets. Change handlers
 * update the view first and then upsert a new modification built only from the flagged values.
 * They send a telemetry event, and if anything throws they put the previous values back.
 * Discarding clears both flags, asks ModelManager to drop the modification, and then restores the
 * defaults.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TORMETO.Model;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Interfaces;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Shared.Util;
using TORMETO.ViewModel.Helpers;
using TORMETO.Model.Shared.Logging;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections.Blinds.Preferences
{
    public class PreferenceBlindSectionViewModel : BaseBlindSectionViewModel<BlindsModificationModel>, IDiscardable 
    {
        public const int LEVEL_DEFAULT = 50;
        /// <summary>
        /// -1 marks a rotation that is not set; RotationCurrentStep passes it through instead of
        /// mapping it to a step.
        /// </summary>
        public const int ROTATION_DEFAULT = -1;
        
        private bool _hasLevelChange;
        private bool _hasRotationChange;
        private PreferenceSectionModelAdapter<BlindsModificationModel> _sectionModelAdapter;
        
        public Guid PreferenceId { get; }
        
        public bool HasChange => HasLevelChange || HasRotationChange;

        public bool HasLevelChange
        {
            get => _hasLevelChange;
            set => SetProperty(ref _hasLevelChange, value, () => NotifyPropertyChanged(nameof(HasChange)));
        }
        
        public bool HasRotationChange
        {
            get => _hasRotationChange;
            set => SetProperty(ref _hasRotationChange, value, () => NotifyPropertyChanged(nameof(HasChange)));
        }

        /// <summary>
        /// Created on first read from PreferenceId, with Refresh handed to the adapter as a
        /// callback. PreferenceId must therefore already be assigned when this is first read.
        /// </summary>
        protected override ISectionModelAdapter<BlindsModificationModel> SectionModelAdapter =>
            _sectionModelAdapter ?? (_sectionModelAdapter = new PreferenceSectionModelAdapter<BlindsModificationModel>(PreferenceId, Refresh));
        
        /// <summary>
        /// Unlike the base class, every configuration other than positive-rotation louvers uses the
        /// infinite table instead of reporting zero steps.
        /// </summary>
        public override short RotationStepCount => Convert.ToInt16(BlindConfiguration switch
        {
            BlindConfigurationEnum.LouversRotationPositiveRotationRaiseLower => BlindsHelper.POSITIVE_ANGLE_STEPS.Length,
            _ => BlindsHelper.INFINITE_ANGLE_STEPS.Length
        });

        public override short RotationCurrentStep =>
            Rotation switch
            {
                ROTATION_DEFAULT => ROTATION_DEFAULT,
                _ => BlindConfiguration switch
                {
                    BlindConfigurationEnum.LouversRotationPositiveRotationRaiseLower => BlindHelpers.RotationCurrentStep(
                        BlindsHelper.POSITIVE_ANGLE_STEPS,
                        Rotation),
                    _ => BlindHelpers.RotationCurrentStep(BlindsHelper.INFINITE_ANGLE_STEPS, Rotation)
                }
            };

        /// <summary>
        /// Order matters here. PreferenceId is assigned before SectionModelAdapter is first read,
        /// and the defaults are set before the stored items override them. Only the items present
        /// turn their flag on, and a later item of the same kind overwrites an earlier one.
        /// </summary>
        public PreferenceBlindSectionViewModel(Guid preferenceId, BlindConfigurationEnum blindConfiguration)
        {
            PreferenceId = preferenceId;
            BlindConfiguration = blindConfiguration;
            Level = LEVEL_DEFAULT;
            Rotation = ROTATION_DEFAULT;

            foreach (var modificationItem in SectionModelAdapter.GetModel().Items)
            {
                switch (modificationItem)
                {
                    case BlindLevelModificationItemModel blindLevelModificationItemModel:
                        Level = blindLevelModificationItemModel.IntValue;
                        HasLevelChange = true;
                        break;
                    case BlindRotationModificationItemModel blindRotationModificationItemModel:
                        Rotation = blindRotationModificationItemModel.IntValue;
                        HasRotationChange = true;
                        break;
                }
            }
        }
        
        /// <summary>
        /// The flags are cleared before the await, so the view drops its change markers at once.
        /// Level and rotation return to their defaults only after the discard and the telemetry
        /// call finish. On any exception only the two flags are restored.
        /// </summary>
        public ICommand DiscardChangeCommand => new Command(async () =>
        {
            var oldHasLevelChange = HasLevelChange;
            var oldHasRotationChange = HasRotationChange;
            try
            {
                HasLevelChange = HasRotationChange = false;
                await ModelManager.Instance.DiscardPreferenceModificationAsync<BlindsModificationModel>(PreferenceId, true);
                Tracker.TrackEvent(new PreferenceSectionValueDiscardedTelemetryEvent(DeviceSectionEnum.Blinds));
                Level = LEVEL_DEFAULT;
                Rotation = ROTATION_DEFAULT;
            }
            catch (Exception e)
            {
                HasLevelChange = oldHasLevelChange;
                HasRotationChange = oldHasRotationChange;
            }
        });
        
        /// <summary>
        /// Reads the stored modification again each time the view appears, so the shown values
        /// match the model instead of earlier in-memory state.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            Refresh(SectionModelAdapter.GetModel());
        }
        
        protected override async Task HandleLevelChangedAsync(double level)
        {
            var oldLevel = Level;
            var oldHasLevelChange = HasLevelChange;
            try
            {
                // Convert.ToInt32 rounds half to even, so 50.5 becomes 50 and 51.5 becomes 52.
                Level = Convert.ToInt32(level);
                // Set before the model is built, because CreateBlindsModificationModel adds a
                // level item only while this flag is true. The rotation item goes in only if a
                // rotation was already set.
                HasLevelChange = true;
                await ModelManager.Instance.UpsertPreferenceModificationAsync<BlindsModificationModel>(PreferenceId,
                    CreateBlindsModificationModel(Level, Rotation));
                Tracker.TrackEvent(new PreferenceSectionValueChangedTelemetryEvent(PreferenceModificationEnum.BlindLevel, Level));
            }
            catch (Exception e)
            {
                // The level and its flag return to their earlier values, and the exception is not
                // thrown again.
                Level = oldLevel;
                HasLevelChange = oldHasLevelChange;
            }
        }
        
        protected override async Task HandleRotationChangedAsync(short rotation)
        {
            var oldRotation = Rotation;
            var oldHasRotationChange = HasRotationChange;
            try
            {
                // The argument is a step index, turned into an angle from the table for this
                // configuration, and Rotation stores the angle. An index outside the table throws
                // inside the try, so the old values are restored.
                Rotation = BlindConfiguration == BlindConfigurationEnum.LouversRotationPositiveRotationRaiseLower ?
                    BlindsHelper.POSITIVE_ANGLE_STEPS[rotation] :
                    BlindsHelper.INFINITE_ANGLE_STEPS[rotation];
                HasRotationChange = true;
                await ModelManager.Instance.UpsertPreferenceModificationAsync<BlindsModificationModel>(PreferenceId,
                    CreateBlindsModificationModel(Level, Rotation));
                Tracker.TrackEvent(new PreferenceSectionValueChangedTelemetryEvent(PreferenceModificationEnum.BlindRotation, Rotation));
            }
            catch (Exception e)
            {
                Rotation = oldRotation;
                HasRotationChange = oldHasRotationChange;
            }
        }

        /// <summary>
        /// Starts from the defaults with both flags false, so a model without a level or rotation
        /// item resets that part. Values are assigned before the flags, and a repeated item of one
        /// kind leaves the last one's value.
        /// </summary>
        protected void Refresh(BlindsModificationModel blindsModification)
        {
            var level = LEVEL_DEFAULT;
            var rotation = ROTATION_DEFAULT;
            var hasLevelChange = false;
            var hasRotationChange = false;
            foreach (var modificationItem in blindsModification.Items)
            {
                switch (modificationItem)
                {
                    case BlindLevelModificationItemModel blindLevelModificationItemModel:
                        level = blindLevelModificationItemModel.IntValue;
                        hasLevelChange = true;
                        break;
                    case BlindRotationModificationItemModel blindRotationModificationItemModel:
                        rotation = blindRotationModificationItemModel.IntValue;
                        hasRotationChange = true;
                        break;
                }                
            }
            Level= level;
            Rotation = rotation;
            HasLevelChange = hasLevelChange;
            HasRotationChange = hasRotationChange;
        }

        /// <summary>
        /// The flags decide the content, not a comparison with the defaults. With both flags false
        /// the model has no items, and a level equal to LEVEL_DEFAULT is still sent while
        /// HasLevelChange is true.
        /// </summary>
        private BlindsModificationModel CreateBlindsModificationModel(double level, int rotation)
        {
            var preferenceModificationModel = new BlindsModificationModel();
            if (HasLevelChange)
            {
                preferenceModificationModel.Items.Add(new BlindLevelModificationItemModel
                {
                    Value = Convert.ToInt32(level)
                });
            }
            if (HasRotationChange)
            {
                preferenceModificationModel.Items.Add(new BlindRotationModificationItemModel
                {
                    Value = rotation
                });
            }
            return preferenceModificationModel;
        }
    }
}
