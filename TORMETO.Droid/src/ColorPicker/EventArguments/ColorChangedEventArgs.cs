using System;
using Android.Graphics;

namespace TORMETO.Droid.ColorPicker.EventArguments
{
    public class ColorChangedEventArgs : EventArgs
    {
        public ColorChangedEventArgs(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
