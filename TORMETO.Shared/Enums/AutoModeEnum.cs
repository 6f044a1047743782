namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Disabled (0) means the section has no auto support; TORMETO.Model.Ble.Unitouch returns 0 when HasAuto is false.
    /// Off: auto is available but not in use. Auto: auto is in use.
    /// </summary>
    public enum AutoModeEnum
    {
        Disabled = 0,
        Off = 1,
        Auto = 2,
    }
}
