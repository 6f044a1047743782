/*
 * Builds the setpoint display strings for an absolute-setpoint temperature section that has no
 * ambient reading, so the setpoint is the only number shown. Both strings follow LiveSetpoint
 * while Changing is true and fall back to the stored Setpoint once it is false. The no-ambient
 * base class re-raises both property names whenever either value, Changing or the display unit
 * changes. That is what keeps these computed getters current in the view.
 */
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;

namespace TORMETO.ViewModel.Sections.Temperature.Devices.Absolute
{
    public class DeviceAbsoluteTemperatureNoAmbientSectionViewModel : BaseDeviceTemperatureNoAmbientSectionViewModel
    {
        protected override TemperatureSetpointModeEnum SetpointMode => TemperatureSetpointModeEnum.Absolute;


        public override string DisplayedSetpointString
        {
            get {
                // Both branches convert from the device unit to the display unit with the absolute
                // flag and use SetpointStep and DisplayPrecision; only the source value differs.
                string result;
                if (Changing)
                {
                    result = TemperatureHelper.FormatTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(LiveSetpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, false),
                        SetpointStep,
                        DisplayPrecision,
                        false);
                }
                else {
                    result = TemperatureHelper.FormatTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(Setpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, false),
                        SetpointStep,
                        DisplayPrecision,
                        false);
                }
                return result;
            }
        }

        public override string DisplayedSetpointNoDecimalString
        {
            get {
                // Truncated counterpart of the string above, with the same switch on Changing and
                // SetpointStep as the step.
                string result;
                if (Changing)
                {
                    result = TemperatureHelper.TruncateTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(LiveSetpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, false),
                        SetpointStep,
                        false);
                }
                else {
                    result = TemperatureHelper.TruncateTemperatureAsString(
                        TemperatureHelper.ConvertTemperature(Setpoint, DeviceTemperatureUnit, DisplayTemperatureUnit, false),
                        SetpointStep,
                        false);
                }
                return result;
            }
        }

    }
}
