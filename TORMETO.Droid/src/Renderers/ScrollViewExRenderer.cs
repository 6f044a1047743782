/*
 * Hides the horizontal scroll bar of the first native child of a ScrollView each time any property
 * of its forms element changes. The renderer is registered for the plain ScrollView type. On
 * element change, the handler moves from the old element to the new one, and it is unhooked when
 * the view leaves the window.
 */
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.ScrollView), typeof(TORMETO.Droid.Renderers.ScrollViewExRenderer))]

namespace TORMETO.Droid.Renderers
{
    public class ScrollViewExRenderer : ScrollViewRenderer
    {
        public ScrollViewExRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            if (Element != null)
            {
                if (e.OldElement != null)
                    e.OldElement.PropertyChanged -= OnElementPropertyChanged;
                e.NewElement.PropertyChanged += OnElementPropertyChanged;
            }
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            Element.PropertyChanged -= OnElementPropertyChanged;
        }

        void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the first child is touched, and a view with no children is left alone.
            if (ChildCount > 0)
                GetChildAt(0).HorizontalScrollBarEnabled = false;
        }
    }
}
