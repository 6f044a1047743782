/*
 * Paints a GradientBoxView with a two-color gradient from TopColor to BottomColor once either
 * color differs from the default; otherwise the ordinary box background handling runs.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using TORMETO.Droid.Extensions;
using TORMETO.View.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(GradientBoxView), typeof(TORMETO.Droid.Renderers.GradientBoxViewRenderer))]

namespace TORMETO.Droid.Renderers
{
    public class GradientBoxViewRenderer : BoxRenderer
    {
        public GradientBoxViewRenderer(Context context) : base(context) { }

        protected override void UpdateBackgroundColor()
        {
            if (Element is GradientBoxView gbv)
            {
                // If both colors are still the default, no drawable is built and execution falls
                // through to the base renderer, which applies the normal background color.
                if (gbv.TopColor != GradientBoxView.DEFAULT_COLOR || gbv.BottomColor != GradientBoxView.DEFAULT_COLOR)
                {
                    GradientDrawable gd = new GradientDrawable();
                    // With no orientation set, a GradientDrawable runs top to bottom, so the first
                    // array entry is the top color.
                    gd.SetColors(new Int32[] { gbv.TopColor.ColorToArgb(), gbv.BottomColor.ColorToArgb() });

                    Background = gd;
                    return;
                }
            }

            base.UpdateBackgroundColor();
        }
    }
}
