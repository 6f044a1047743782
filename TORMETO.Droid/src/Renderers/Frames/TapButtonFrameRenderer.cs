/*
 * Renders the Forms TapButtonFrame as a standard frame and hands its TouchEffect over when the
 * element changes: the old element's effect is detached and the new element's effect is attached.
 */
using Android.Content;
using TORMETO.View.Effects.Touch;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TORMETO.View.Controls.Touchables.TapButtonFrame), typeof(TORMETO.Droid.Renderers.Frames.TapButtonFrameRenderer))]

namespace TORMETO.Droid.Renderers.Frames
{
    public class TapButtonFrameRenderer : FrameRenderer
    {
        public TapButtonFrameRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                // Each element must carry a TouchEffect in Effects, because the cast result is
                // used without a null check.
                var touchEffect = (TouchEffect)e.OldElement.Effects.FirstOrDefault(ef => ef is TouchEffect);
                touchEffect.Detach();
            }

            if (e.NewElement != null)
            {
                var touchEffect = (TouchEffect)e.NewElement.Effects.FirstOrDefault(ef => ef is TouchEffect);
                touchEffect.Attach();
            }
        }

        /// <summary>
        /// The empty override means this renderer applies no background color of its own.
        /// </summary>
        protected override void UpdateBackgroundColor() {}
    }
}
