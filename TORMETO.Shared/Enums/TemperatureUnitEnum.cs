namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Read from the device (signed) and stored by TORMETO.Model.Database as an integer.
    /// </summary>
    public enum TemperatureUnitEnum
    {
        Celsius = 0,
        Fahrenheit = 1,
    }
}
