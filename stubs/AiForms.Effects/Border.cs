// Stand-in for AiForms.Effects: the Border attached properties, kept on the element; nothing draws the border.
using Xamarin.Forms;

namespace AiForms.Effects
{
    public static class Border
    {
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached("On", typeof(bool), typeof(Border), false);
        public static readonly BindableProperty WidthProperty = BindableProperty.CreateAttached("Width", typeof(double), typeof(Border), 0d);
        public static readonly BindableProperty RadiusProperty = BindableProperty.CreateAttached("Radius", typeof(double), typeof(Border), 0d);
        public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached("Color", typeof(Color), typeof(Border), Color.Default);

        // XamlC takes a Setter's value type from these getters.
        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);
        public static double GetWidth(BindableObject view) => (double)view.GetValue(WidthProperty);
        public static double GetRadius(BindableObject view) => (double)view.GetValue(RadiusProperty);
        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);
    }
}
