using System;

namespace TORMETO.Droid.ColorPicker.EventArguments
{
    /// <summary>
    /// Saturation and value, each 0 to 1.
    /// </summary>
    public class SaturationValueChangedEventArgs : EventArgs
    {
        public SaturationValueChangedEventArgs(float saturation, float value)
        {
            Saturation = saturation;
            Value = value;
        }

        public float Saturation { get; }

        public float Value { get; }
    }
}
