/*
 * Two HVAC modes; Cool is 0, so it is the default.
 */
namespace TORMETO.Shared.Enums
{
    public enum HVACModeEnum
    {
        Cool,
        HeatCool,
    }
}
