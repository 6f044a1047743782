using System;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;

/// <summary>
/// Fan write arguments; cloned so a pending write keeps its own copy.
/// </summary>
public class WriteFanRequestArgs : ICloneable
{
    /// <summary>
    ///     The fan speed.
    /// </summary>
    public int FanSpeed { get; set; }

    /// <summary>
    ///     The auto.
    /// </summary>
    public AutoModeEnum Auto { get; set; }

    /// <inheritdoc />
    public object Clone()
    {
        // Both members are value types, so this copy is fully independent.
        return new WriteFanRequestArgs
        {
            FanSpeed = FanSpeed,
            Auto = Auto
        };
    }
}
