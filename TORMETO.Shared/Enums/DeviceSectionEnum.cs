using System;

namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// One bit per section: the device advertises its sections as one bitmask, and TORMETO.Model.Database stores
    /// single sections as integers.
    /// </summary>
    [Flags]
    public enum DeviceSectionEnum
    {
        Unspecified = 0,
        Lights = 1,
        Temperature = 2,
        Fan = 4,
        Blinds = 8,
        Scenes = 16,
        CustomActions = 32,
        AlarmClock = 64,
    }
}
