/*
 * Global blinds view model whose rotation uses the POSITIVE_ANGLE_STEPS table, turning step
 * indices from the UI into angles before sending them to the connected device. Apart from that
 * table it matches the infinite-rotation variant, adding rotation and rotation auto to the
 * inherited refresh and change handling.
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

namespace TORMETO.ViewModel.Sections.Blinds.Devices.Global
{
    public class DeviceGlobalBlindsPositiveRotationSectionViewModel : BaseDeviceGlobalBlindsSectionViewModel
    {
        private static ILog Log => LogProvider.For<DeviceGlobalBlindsPositiveRotationSectionViewModel>();

        /// <summary>
        /// The step count equals the table length; Convert.ToInt16 throws OverflowException if the
        /// table held more than 32767 entries.
        /// </summary>
        public override short RotationStepCount => System.Convert.ToInt16(BlindsHelper.POSITIVE_ANGLE_STEPS.Length);

        public override short RotationCurrentStep => BlindHelpers.RotationCurrentStep(BlindsHelper.POSITIVE_ANGLE_STEPS, Rotation);

        protected override void Refresh(IDeviceGlobalBlindsModel blindModel)
        {
            base.Refresh(blindModel);

            Rotation = blindModel.Rotation;
            RotationAuto = blindModel.RotationAuto;
        }

        protected override async Task HandleRotationChangedAsync(short rotation)
        {
            try
            {
                // The incoming value is a table index: POSITIVE_ANGLE_STEPS[rotation] gives the
                // angle that is stored locally and sent, and a bad index is logged by the general
                // catch instead of propagating.
                Rotation = BlindsHelper.POSITIVE_ANGLE_STEPS[rotation];

                await ModelManager.Instance.SetConnectedDeviceGlobalBlindsRotationAsync(Rotation);

                Tracker.TrackEvent(new BlindsChangedTelemetryEvent("Rotation", Rotation.ToString(), ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException)
            {
            }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        }

        protected override void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base class handles Level and LevelAuto first, and this override only adds the
            // two rotation properties.
            base.HandlePropertyChanged(sender, e);

            if (!(sender is IDeviceGlobalBlindsModel deviceGlobalBlindsModel))
            {
                return;
            }

            switch (e.PropertyName)
            {
                case nameof(IDeviceGlobalBlindsModel.Rotation):
                {
                    Rotation = deviceGlobalBlindsModel.Rotation;

                    break;
                }
                case nameof(IDeviceGlobalBlindsModel.RotationAuto):
                {
                    RotationAuto = deviceGlobalBlindsModel.RotationAuto;

                    break;
                }
            }
        }
    }
}
