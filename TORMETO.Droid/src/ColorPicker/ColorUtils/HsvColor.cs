namespace TORMETO.Droid.ColorPicker.ColorUtils
{
    /// <summary>
    /// Hue in degrees (0 to 360), saturation and value from 0 to 1.
    /// </summary>
    public class HsvColor
    {
        public HsvColor(float hue, float saturation, float value)
        {
            Hue = hue;
            Saturation = saturation;
            Value = value;
        }

        public float Hue { get; }

        public float Saturation { get; }

        public float Value { get; }
    }
}
