/*
 * Builds the display strings for a relative-setpoint temperature section that also reports an
 * ambient reading. The main text shows the setpoint being dragged while Changing is true, and the
 * ambient temperature otherwise. The setpoint texts always show the stored Setpoint. Setpoint
 * values are converted and formatted with the relative flag set to true. The ambient reading uses
 * false, so in this mode it still goes through the same conversion and formatting as in the
 * absolute variant.
 */
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;

namespace TORMETO.ViewModel.Sections.Temperature.Devices.Relative
{
    public class DeviceRelativeTemperatureAmbientSectionViewModel : BaseDeviceTemperatureAmbientSectionViewModel
    {
        protected override TemperatureSetpointModeEnum SetpointMode => TemperatureSetpointModeEnum.Relative;

        public override string DisplayedTemperatureString
        {
            get
            {
                string result;
                if (Changing)
                {
                    // The same true flag goes to both the conversion and the formatting of the
                    // live setpoint.
                    result = TemperatureHelper.FormatTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(LiveSetpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, true),
                        SetpointStep,
                        DisplayPrecision,
                        true); 
                }
                else
                {
                    // The ambient branch is identical to the absolute variant, with the flag false
                    // and DisplayPrecision in place of SetpointStep.
                    result =  TemperatureHelper.FormatTemperatureAsString(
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

                // Truncated forms of the same two branches; the flag again changes from true to
                // false when the text falls back to the ambient reading.
                string result;
                if (Changing)
                {
                    result = TemperatureHelper.TruncateTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(LiveSetpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, true),
                        SetpointStep,
                        true); 
                }
                else
                {
                    result =  TemperatureHelper.TruncateTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(AmbientTemperature, DeviceTemperatureUnit, DisplayTemperatureUnit, false),
                        DisplayPrecision,
                        false); 
                }
                return result;
            }
        }

        /// <summary>
        /// Reads only the stored Setpoint, so this text stays fixed during a drag while the main
        /// text follows LiveSetpoint.
        /// </summary>
        public override string DisplayedSetpointString
        {
            get {
                return TemperatureHelper.FormatTemperatureAsString(
                    TemperatureHelper.ConvertTemperature(Setpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, true),
                    SetpointStep,
                    DisplayPrecision,
                    true); 
            }
        }

        public override string DisplayedSetpointNoDecimalString
        {
            get {
                // Truncated counterpart, keeping SetpointStep and the relative flag.
                return TemperatureHelper.TruncateTemperatureAsString(
                    TemperatureHelper.ConvertTemperature(Setpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, true),
                    SetpointStep,
                    true); 
            }
        }

    }
}
