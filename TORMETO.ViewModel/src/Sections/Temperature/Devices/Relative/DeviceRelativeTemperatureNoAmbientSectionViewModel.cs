/*
 * Builds the setpoint display strings for a relative-setpoint temperature section that has no
 * ambient reading. Each string shows LiveSetpoint while Changing is true and the stored Setpoint
 * otherwise. The value is converted from the device unit to the display unit, with the relative
 * flag true in both the conversion and the formatting. Apart from that flag it matches the
 * absolute no-ambient variant. It relies on the no-ambient base class to re-raise both property
 * names when a source value, Changing or the display unit changes.
 */
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;

namespace TORMETO.ViewModel.Sections.Temperature.Devices.Relative
{
    public class DeviceRelativeTemperatureNoAmbientSectionViewModel : BaseDeviceTemperatureNoAmbientSectionViewModel
    {
        protected override TemperatureSetpointModeEnum SetpointMode => TemperatureSetpointModeEnum.Relative;


        public override string DisplayedSetpointString
        {
            get {
                // Only the source value changes with Changing; step, precision and flag are the
                // same in both branches.
                string result;
                if (Changing)
                {
                    result = TemperatureHelper.FormatTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(LiveSetpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, true),
                        SetpointStep,
                        DisplayPrecision,
                        true);
                }
                else {
                    result = TemperatureHelper.FormatTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(Setpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, true),
                        SetpointStep,
                        DisplayPrecision,
                        true);
                }
                return result;
            }
        }

        public override string DisplayedSetpointNoDecimalString
        {
            get {
                // Truncated counterpart using SetpointStep and the relative flag, with the same
                // switch on Changing.
                string result;
                if (Changing)
                {
                    result = TemperatureHelper.TruncateTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(LiveSetpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, true),
                        SetpointStep,
                        true);
                }
                else {
                    result = TemperatureHelper.TruncateTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(Setpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, true),
                        SetpointStep,
                        true);
                }
                return result;
            }
        }

    }
}
