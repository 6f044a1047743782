/*
 * Names of views inside sections; values are implicit, so LightsOff is 0 and the default.
 */
namespace TORMETO.Shared.Enums
{
    public enum InnerSectionEnum
    {
        LightsOff,
        Tab,
        Preferences_Blinds_NoRotationView,
        Preferences_Blinds_OtherRotatedView,
        TemperatureAbsolute,
        TemperatureRelative,
    }
}
