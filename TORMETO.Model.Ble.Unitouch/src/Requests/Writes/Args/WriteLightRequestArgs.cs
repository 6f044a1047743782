using System;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;

/// <summary>
/// Light write arguments. The light write requests clone these before sending so that the returned
/// result matches the value written.
/// </summary>
public class WriteLightRequestArgs : ICloneable
{
    /// <summary>
    ///     The raise single constant.
    /// </summary>
    public const int RAISE_SINGLE = 101;

    /// <summary>
    ///     The lower single constant.
    /// </summary>
    public const int LOWER_SINGLE = 102;


    /// <summary>
    ///     The intensity.
    /// </summary>
    public int Intensity { get; set; }

    /// <summary>
    ///     The auto.
    /// </summary>
    public AutoModeEnum Auto { get; set; }

    /// <inheritdoc />
    public object Clone()
    {
        // Only value-type members, so the copy shares nothing with the original.
        return new WriteLightRequestArgs
        {
            Intensity = Intensity,
            Auto = Auto
        };
    }
}
