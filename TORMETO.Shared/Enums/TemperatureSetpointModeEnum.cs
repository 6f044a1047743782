namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Read from the device (signed).
    /// </summary>
    public enum TemperatureSetpointModeEnum
    {
        Absolute = 0,
        Relative = 1,
    }
}
