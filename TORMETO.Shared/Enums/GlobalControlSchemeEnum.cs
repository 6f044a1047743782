namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Read from the device and stored by TORMETO.Model.Database; 0 is the scheme of devices from before it existed.
    /// </summary>
    public enum GlobalControlSchemeEnum
    {
        SliderMode = 0,
        RaiseLower = 1,
    }
}
