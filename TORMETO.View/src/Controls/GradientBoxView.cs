/*
 * Declares a BoxView with two bindable colours, top and bottom, that both start at DEFAULT_COLOR;
 * the class only stores them, and drawing is left to the code that reads TopColor and BottomColor.
 */
using Xamarin.Forms;

namespace TORMETO.View.Controls
{
    /// <summary>
    /// BoxView that the platform renderer paints as a top-to-bottom gradient once either colour
    /// differs from DEFAULT_COLOR.
    /// </summary>
    public class GradientBoxView : BoxView
    {
        /// <summary>
        /// Serves as the default of both properties, so comparing a colour to it tells whether that
        /// colour was ever set to something else.
        /// </summary>
        public static readonly Color DEFAULT_COLOR = Color.Default;

        public static readonly BindableProperty TopColorProperty = BindableProperty.Create(nameof(TopColor), typeof(Color), typeof(GradientBoxView), DEFAULT_COLOR);

        public static readonly BindableProperty BottomColorProperty = BindableProperty.Create(nameof(BottomColor), typeof(Color), typeof(GradientBoxView), DEFAULT_COLOR);

        public Color TopColor
        {
            get => (Color)GetValue(TopColorProperty);
            set => SetValue(TopColorProperty, value);
        }

        public Color BottomColor
        {
            get => (Color)GetValue(BottomColorProperty);
            set => SetValue(BottomColorProperty, value);
        }
    }
}
