/*
 * Builds the display strings for an absolute-setpoint temperature section that also reports an
 * ambient reading. The main temperature text shows the setpoint being dragged while Changing is
 * true, and the ambient temperature otherwise. The setpoint texts always show the stored Setpoint.
 * Every value is converted from the device unit to the user's display unit before formatting, and
 * the last flag is false throughout. The Relative variants pass true for setpoint values instead.
 */
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;

namespace TORMETO.ViewModel.Sections.Temperature.Devices.Absolute
{
    public class DeviceAbsoluteTemperatureAmbientSectionViewModel : BaseDeviceTemperatureAmbientSectionViewModel
    {
        protected override TemperatureSetpointModeEnum SetpointMode => TemperatureSetpointModeEnum.Absolute;

        public override string DisplayedTemperatureString
        {
            get
            {
                // During a drag the live setpoint is formatted with SetpointStep and
                // DisplayPrecision; otherwise the ambient reading passes DisplayPrecision in both
                // positions, so the setpoint step plays no part in it.
                string result = string.Empty;
                if (Changing)
                {
                    result = TemperatureHelper.FormatTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(LiveSetpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, false),
                        SetpointStep,
                        DisplayPrecision,
                        false);
                }
                else
                {
                    result = TemperatureHelper.FormatTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(AmbientTemperature, DeviceTemperatureUnit, DisplayTemperatureUnit, false),
                        DisplayPrecision,
                        DisplayPrecision,
                        false);
                }
                return result;
            }
        }

        public override string DisplayedTemperatureNoDecimalString
        {
            get
            {
                // Same choice between live setpoint and ambient reading as the property above,
                // built with TruncateTemperatureAsString instead of the decimal formatter.
                string result;
                if (Changing )
                {
                    result = TemperatureHelper.TruncateTemperatureAsString(TemperatureHelper.ConvertTemperature(LiveSetpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, false), SetpointStep, false);
                }
                else
                {
                    // The ambient branch again passes DisplayPrecision where the setpoint branch
                    // passes SetpointStep.
                    result = TemperatureHelper.TruncateTemperatureAsString(TemperatureHelper.ConvertTemperature(AmbientTemperature, DeviceTemperatureUnit, DisplayTemperatureUnit, false), DisplayPrecision, false);
                }
                return result;
            }
        }

        /// <summary>
        /// Reads the stored Setpoint rather than LiveSetpoint, so this text does not follow a drag
        /// in progress.
        /// </summary>
        public override string DisplayedSetpointString => TemperatureHelper.FormatTemperatureAsString(
                TemperatureHelper.ConvertTemperature(Setpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, false),
                SetpointStep,
                DisplayPrecision,
                false);

        /// <summary>
        /// Truncated counterpart of the setpoint string, with the same step and the same absolute
        /// flag.
        /// </summary>
        public override string DisplayedSetpointNoDecimalString => TemperatureHelper.TruncateTemperatureAsString(
                TemperatureHelper.ConvertTemperature(Setpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, false),
                SetpointStep,
                false);

    }
}
