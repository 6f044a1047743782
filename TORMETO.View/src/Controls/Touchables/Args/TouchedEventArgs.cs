/*
 * Empty event data raised when a touchable control reports a completed touch.
 */
using System;

namespace TORMETO.View.Controls.Touchables.Args
{
    public class TouchedEventArgs : EventArgs { }
}
