/*
 * Shows a device fan that has four discrete levels, 0 to 3, and turns the live speed into a
 * percentage and a dash count. Both derived values are re-announced whenever the base class
 * reports a live speed change.
 */
using TORMETO.Model.Shared.Logging;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Threading;
using TORMETO.Model;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;

namespace TORMETO.ViewModel.Sections.Fan.Devices
{
    public class DeviceFanStepViewModel : BaseDeviceFanSectionViewModel
    {
        private static ILog Log => LogProvider.For<DeviceFanStepViewModel>();

        public IEnumerable<string> FanModeValueStringList => new List<string>
        {
            "0",
            "1",
            "2",
            "3"
        };

        /// <summary>
        /// Math.Round uses banker's rounding, so 0.5 becomes 0 and does not count as running, while
        /// 0.6 does.
        /// </summary>
        public override bool LiveSpeedGreaterThanZero => Math.Round(LiveSpeed) > 0;
        public double LiveSpeedPercentage { get {
                // For example, a live speed of 2.4 rounds to 2 and gives 66; a value that rounds
                // to 4 or more falls to the default and gives 0.
                switch (Math.Round(LiveSpeed))
                {
                    case 3:
                        return 100;
                    case 2:
                        return 66;
                    case 1:
                        return 33;
                    default:
                        return 0;
                }
            } }

        public int LiveDashesVisible { get {
                if (!LiveSpeedGreaterThanZero)
                    return 0;
                // Convert.ToInt32 also rounds half to even, so 1.5 shows 2 dashes and 2.5 shows 2.
                return Convert.ToInt32(LiveSpeed);
            } }
        public Command SetAutoModeManualCommand => new Command(async () =>
        {
            try
            {
                // Only when automatic mode is off, this sends the current Speed to the device
                // again, rounded the same way as in HandleSpeedChanged.
                if (Auto == AutoModeEnum.Off)
                {
                    await ModelManager.Instance.SetConnectedDeviceFanSpeedAsync(Convert.ToInt32(Speed), CancellationToken.None);

                    Tracker.TrackEvent(new FanSpeedChangedTelemetryEvent(Speed, FanModeEnum.Analog, ModelManager.Instance.IsSimulationMode));
                }
            }
            catch (NullReferenceException)
            {
                //ignore
            }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        });


        protected override void HandleSpeedChanging(double speed)
        {
            base.HandleSpeedChanging(speed);
            // These properties are computed from LiveSpeed, so bindings must be told to read them
            // again whenever it changes.
            NotifyPropertyChanged(nameof(LiveSpeedPercentage));
            NotifyPropertyChanged(nameof(LiveDashesVisible));
        }

        protected override void AutoChanged()
        {
            NotifyPropertyChanged(nameof(LiveDashesVisible));
        }
    }
}
