using System;

namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Capability bits, read from the device and stored by TORMETO.Model.Database; RelayOnly (0) is on/off only.
    /// </summary>
    [Flags]
    public enum LightConfigurationEnum
    {
        RelayOnly = 0,
        Dim = 1,
        CCT = 2,
        RaiseLower = 4,
    }
}
