namespace TORMETO.View.Controls.Touchables
{
    /// <summary>
    /// The tap-styled framed button; it reacts to touches as TouchButtonFrame does.
    /// </summary>
    public class TapButtonFrame : TouchButtonFrame
    {
    }
}
