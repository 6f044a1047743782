/*
 * Holds the shared view state for a blind section: the level, a live level while the user drags,
 * the rotation, a changing flag and the blind configuration. It also derives whether the blind can
 * raise and lower, and which rotation step the current angle sits on. Setters raise change
 * notifications for the derived values that depend on them, so bindings stay in step. Commands
 * pass user input to HandleChanging and to the overridable HandleLevelChangedAsync and
 * HandleRotationChangedAsync hooks, which subclasses replace to act on the chosen values.
 */
using System;

using System.Threading.Tasks;
using TORMETO.Model.Shared;
using TORMETO.Shared.Enums;
using System.Windows.Input;
using Xamarin.Forms;
using TORMETO.Model.Shared.Logging;
using TORMETO.Shared.Util;

namespace TORMETO.ViewModel.Sections.Blinds
{
    public abstract class BaseBlindSectionViewModel<TModel> : BaseSectionViewModel<TModel> where TModel : class, ISectionModel 
    {
        private int _level;
        private double _liveLevel;
        private int _rotation;
        private bool _changing;
        private BlindConfigurationEnum _blindConfiguration;
        
        public virtual int Level
        {
            get => _level;
            set => SetProperty(ref _level, value);
        }
        
        private static ILog Log => LogProvider.For<BaseBlindSectionViewModel<TModel>>();
        
        public virtual double LiveLevel
        {
            get => _liveLevel;
            // Only stores the value and writes it to the debug log; saving a level goes through
            // ChangeLevelCommand instead.
            set => SetProperty(ref _liveLevel, value, () => Log.Debug($"Live Level : {_liveLevel}"));
        }
        
        public virtual int Rotation
        {
            get => _rotation;
            // RotationCurrentStep is computed from Rotation, so bindings on it are told to read it
            // again whenever the angle changes.
            set => SetProperty(ref _rotation, value, () => NotifyPropertyChanged(nameof(RotationCurrentStep)));
        }
        
        public virtual bool Changing
        {
            get => _changing;
            set => SetProperty(ref _changing, value);
        }
        
        public virtual BlindConfigurationEnum BlindConfiguration
        {
            get => _blindConfiguration;
            // Only this class and its subclasses can set the configuration. The step count, the
            // current step and the raise-lower flag all derive from it, so each one is notified
            // again.
            protected set => SetProperty(ref _blindConfiguration, value, () =>
            {
                NotifyPropertyChanged(nameof(RotationStepCount));
                NotifyPropertyChanged(nameof(RotationCurrentStep));
                NotifyPropertyChanged(nameof(IsRaiseLowerCapable));
            });
        }

        /// <summary>
        /// True only for these three configurations; every other value, including the louver
        /// rotation ones, gives false.
        /// </summary>
        public bool IsRaiseLowerCapable => BlindConfiguration == BlindConfigurationEnum.LouversRaiseLower
                                           || BlindConfiguration == BlindConfigurationEnum.AwningRaiseLowerRotationInfiniteRotation
                                           || BlindConfiguration == BlindConfigurationEnum.RollerRaiseLower;

        /// <summary>
        /// Step tables exist only for the two louver rotation configurations; any other
        /// configuration reports zero steps.
        /// </summary>
        public virtual short RotationStepCount => Convert.ToInt16(BlindConfiguration switch
        {
            BlindConfigurationEnum.LouversRotationInfiniteRotationRaiseLower => BlindsHelper.INFINITE_ANGLE_STEPS.Length,
            BlindConfigurationEnum.LouversRotationPositiveRotationRaiseLower => BlindsHelper.POSITIVE_ANGLE_STEPS.Length,
            _ => 0
        });

        /// <summary>
        /// Maps the Rotation angle to the index of the nearest entry in the step table, assuming
        /// the entries ascend. An angle at or below the first entry gives 0, an angle above the
        /// last entry gives the last index, and a tie between two neighbours goes to the lower one.
        /// If the steps were 0, 45 and 90, a rotation of 30 gives 1 (15 from 45 against 30 from 0),
        /// 20 gives 0 and 100 gives 2.
        /// </summary>
        public virtual short RotationCurrentStep
        {
            get
            {
                var rotationCurrentStep = 0;
                var rotationSteps = BlindConfiguration switch
                {
                    BlindConfigurationEnum.LouversRotationInfiniteRotationRaiseLower => BlindsHelper.INFINITE_ANGLE_STEPS,
                    BlindConfigurationEnum.LouversRotationPositiveRotationRaiseLower => BlindsHelper.POSITIVE_ANGLE_STEPS,
                    _ => null
                };

                // With no table, the null-conditional length makes the comparison false, so the
                // loop is skipped and step 0 is returned; a table with one entry also skips it.
                for (var i = 1; i < rotationSteps?.Length; ++i)
                {
                    var rotationStepDown = rotationSteps[i - 1];
                    var rotationStepUp = rotationSteps[i];

                    if (Rotation <= rotationStepDown)
                    {
                        rotationCurrentStep = i - 1;
                        break;
                    }

                    if (rotationStepDown < Rotation && Rotation <= rotationStepUp)
                    {
                        rotationCurrentStep = Rotation - rotationStepDown <= rotationStepUp - Rotation ? i - 1 : i;
                        break;
                    }

                    // Reached only when Rotation is above every entry checked so far, so the
                    // result clamps to the last index.
                    if (i == rotationSteps.Length - 1)
                    {
                        rotationCurrentStep = i;
                        break;
                    }
                }

                return Convert.ToInt16(rotationCurrentStep);
            }
        }

        /// <summary>
        /// Each read of these command properties builds a new Command instance.
        /// </summary>
        public virtual ICommand ChangingCommand => new Command(() => HandleChanging(true));

        public virtual ICommand ChangingLevelCommand => new Command<double>(liveLevel => LiveLevel = liveLevel);
        
        /// <summary>
        /// Clears the changing flag before the subclass handles the final level.
        /// </summary>
        public virtual ICommand ChangeLevelCommand => new Command<double>(async level =>
        {
            HandleChanging(false);
            await HandleLevelChangedAsync(level);
        });
        
        public virtual ICommand ChangeRotationCommand => new Command<short>(async (rotation) => await HandleRotationChangedAsync(rotation));

        protected virtual void HandleChanging(bool changing)
        {
            Changing = changing;
        }
        
        /// <summary>
        /// Subclasses override these hooks to act on the chosen level or rotation.
        /// </summary>
        protected virtual Task HandleLevelChangedAsync(double level)
        {
            return new Task(() => { });
        }
        
        protected virtual Task HandleRotationChangedAsync(short rotation)
        {
            return new Task(() => { });
        }
    }
}
