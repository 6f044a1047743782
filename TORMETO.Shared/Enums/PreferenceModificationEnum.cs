namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Stored by TORMETO.Model.Database as an integer; preference lists are shown in this order.
    /// </summary>
    public enum PreferenceModificationEnum
    {
        LightIntensity = 0,
        TemperatureSetpoint = 1,
        TemperatureSetpointRelative = 2,
        FanSpeed = 7,
        BlindLevel = 8,
        BlindRotation = 9,
    }
}
