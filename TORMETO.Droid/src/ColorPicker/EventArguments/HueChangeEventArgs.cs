using System;

namespace TORMETO.Droid.ColorPicker.EventArguments
{
    /// <summary>
    /// Hue in degrees, 0 to 360.
    /// </summary>
    public class HueChangeEventArgs : EventArgs
    {
        public HueChangeEventArgs(float hue)
        {
            Hue = hue;
        }

        public float Hue { get; }
    }
}
