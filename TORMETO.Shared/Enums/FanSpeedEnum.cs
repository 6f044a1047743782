namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Compared as int with the number of speed dashes (0..3).
    /// </summary>
    public enum FanSpeedEnum
    {
        OFF = 0,
        LOW = 1,
        MID = 2,
        HIGH = 3,
    }
}
