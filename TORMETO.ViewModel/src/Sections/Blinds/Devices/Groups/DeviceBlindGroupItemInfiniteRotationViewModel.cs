/*
 * View model for a blind group whose rotation is chosen from the INFINITE_ANGLE_STEPS table. The
 * step count is the table's length, and the current step is derived from Rotation by
 * BlindHelpers.RotationCurrentStep. A step index coming from the view is turned into an angle by
 * table lookup and sent to the device. Refresh and HandlePropertyChanged extend the base versions
 * with Rotation and RotationAuto.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Shared.Util;
using TORMETO.ViewModel.Helpers;
using TORMETO.Model.Shared.Logging;

namespace TORMETO.ViewModel.Sections.Blinds.Devices.Groups
{
    public sealed class DeviceBlindGroupItemInfiniteRotationViewModel : BaseDeviceBlindGroupItemViewModel
    {
        #region Fields
        private static ILog Log => LogProvider.For<DeviceBlindGroupItemInfiniteRotationViewModel>();
        #endregion Fields

        #region Properties

        public override short RotationStepCount => Convert.ToInt16(BlindsHelper.INFINITE_ANGLE_STEPS.Length);

        public override short RotationCurrentStep => BlindHelpers.RotationCurrentStep(BlindsHelper.INFINITE_ANGLE_STEPS, Rotation);
        #endregion Properties

        #region Constructor

        public DeviceBlindGroupItemInfiniteRotationViewModel(IDeviceBlindGroupModel blindGroupModel) : base(blindGroupModel)
        {
            // Runs after the base constructor, so Index and Name are already set. Virtual dispatch
            // reaches this class's Refresh, which loads level and rotation together.
            Refresh(blindGroupModel);
        }
        #endregion Constructor

        #region Internal Methods

        protected override void Refresh(IDeviceBlindGroupModel blindModel)
        {
            base.Refresh(blindModel);

            Rotation = blindModel.Rotation;
            RotationAuto = blindModel.RotationAuto;
        }

        protected override async Task HandleRotationChangedAsync(short rotation)
        {
            try
            {
                // The argument is a step index, not an angle. Rotation is set before the device
                // call, so the view updates even if sending fails. An index outside the table
                // throws IndexOutOfRangeException, which the general catch logs.
                Rotation = BlindsHelper.INFINITE_ANGLE_STEPS[rotation];
                await ModelManager.Instance.SetConnectedDeviceBlindGroupRotationAsync(Index, Rotation);
                Tracker.TrackEvent(new BlindGroupChangedTelemetryEvent("Rotation", Rotation.ToString(), Index, Name, ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException) { }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        }

        protected override void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handles Level and LevelAuto first. The cases below cover only rotation
            // properties, so no property is handled twice.
            base.HandlePropertyChanged(sender, e);

            if (sender is IDeviceBlindGroupModel groupModel)
            {
                switch (e.PropertyName)
                {
                    case nameof(IDeviceBlindGroupModel.Rotation):
                        Rotation = groupModel.Rotation;

                        break;

                    case nameof(IDeviceBlindGroupModel.RotationAuto):
                        RotationAuto = groupModel.RotationAuto;
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion Internal Methods
    }
}
