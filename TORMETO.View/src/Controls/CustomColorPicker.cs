using Xamarin.Forms;

namespace TORMETO.View.Controls
{
    /// <summary>
    /// Hue, saturation and value picker drawn by the platform renderer, which writes the picked
    /// colour back to Color.
    /// </summary>
    public class CustomColorPicker : Xamarin.Forms.View
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(CustomColorPicker), Color.Default, BindingMode.TwoWay);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }
}
