namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Analog: speed 0..100. Auto: stepped fan, speed 0..3.
    /// </summary>
    public enum FanModeEnum
    {
        Analog = 0,
        Auto = 1,
    }
}
