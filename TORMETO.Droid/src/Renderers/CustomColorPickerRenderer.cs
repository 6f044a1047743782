/*
 * Hosts ColorPickerView for the Forms CustomColorPicker and syncs Color in both directions.
 * Element Color changes are pushed into the view, and the view's ColorChanged writes back to the
 * element. The echo stops because the view's Color setter ignores an equal color.
 */
using Android.Content;
using TORMETO.Droid.ColorPicker;
using TORMETO.Droid.ColorPicker.EventArguments;
using TORMETO.View.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomColorPicker), typeof(TORMETO.Droid.Renderers.CustomColorPickerRenderer))]

namespace TORMETO.Droid.Renderers
{
    public class CustomColorPickerRenderer: ViewRenderer<CustomColorPicker, ColorPickerView>
    {
        #region Constructors

        public CustomColorPickerRenderer(Context context) : base(context) { }

        #endregion
        #region LifeCycle

        protected override void OnElementChanged(ElementChangedEventArgs<CustomColorPicker> e)
        {
            base.OnElementChanged(e);

            // The view is created once, from the first element's color, so NewElement must be
            // non-null on the first call.
            if (Control == null)
                SetNativeControl(new ColorPickerView(Context, e.NewElement.Color.ToAndroid()));

            // The same view serves every element, so the handler is removed when one element
            // detaches and added for the next one, which keeps it from being subscribed twice.
            if (e.OldElement != null)
                Control.ColorChanged -= Control_ColorChanged;

            if (e.NewElement != null)
                Control.ColorChanged += Control_ColorChanged;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if(Control != null)
            {
                switch(e.PropertyName)
                {
                    case "Color":
                        Control.Color = Element.Color.ToAndroid();
                        break;
                }
            }
        }

        #endregion
        #region Methods

        private void Control_ColorChanged(object sender, ColorChangedEventArgs e)
        {
            if (Element != null)
                Element.Color = e.Color.ToColor();
        }

        #endregion
    }
}
