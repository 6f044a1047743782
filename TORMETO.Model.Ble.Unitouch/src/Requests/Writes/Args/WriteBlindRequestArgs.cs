using System;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;

/// <summary>
/// Blind write arguments; Clone copies every field so a request can hold a snapshot that later
/// edits by the caller cannot change.
/// </summary>
public class WriteBlindRequestArgs : ICloneable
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
    ///     The level.
    /// </summary>
    public int Level { get; set; }

    /// <summary>
    ///     The rotation.
    /// </summary>
    public int Rotation { get; set; }

    /// <summary>
    ///     The level auto.
    /// </summary>
    public AutoModeEnum LevelAuto { get; set; }

    /// <summary>
    ///     The rotation auto.
    /// </summary>
    public AutoModeEnum RotationAuto { get; set; }

    /// <inheritdoc />
    public object Clone()
    {
        // All members are value types, so a memberwise copy is a full independent copy.
        return new WriteBlindRequestArgs
        {
            Level = Level,
            Rotation = Rotation,
            LevelAuto = LevelAuto,
            RotationAuto = RotationAuto
        };
    }
}
