/*
 * Renders OneWaySlider on a SeekBar. It passes touch tracking to the element's commands and
 * restyles the thumb and track from the element's Auto flag and the saved app color theme. When
 * the element changes, the handlers move from the old element to the new one. The style is applied
 * once at that point and again whenever Auto changes. Progress is reported divided by 10.
 */
using Android.Content;
using Android.Widget;
using System.ComponentModel;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Enums;
using Xamarin.Forms;
using Android.Graphics;
using TORMETO.View.Controls;
using Android.Content.Res;
using Plugin.CurrentActivity;
using Xamarin.Forms.Platform.Android;
using ColorExtensions = Xamarin.Forms.Platform.Android.ColorExtensions;

[assembly: ExportRenderer(typeof(OneWaySlider), typeof(TORMETO.Droid.Renderers.OneWaySliderRenderer))]

namespace TORMETO.Droid.Renderers
{
    public class OneWaySliderRenderer : SliderRenderer
    {
        public OneWaySliderRenderer(Context context) : base(context)
        {
        }

        #region LifeCycle

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Element is OneWaySlider oneWaySlider && Control != null)
            {
                switch (e.PropertyName)
                {
                    // Matched by name, so the slider is restyled whenever the Auto property is
                    // reported as changed.
                    case "Auto":
                        StyleSlider(oneWaySlider.Auto);
                        break;
                }
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);

            // Control is kept across element changes, so its handlers are detached for the old
            // element before being attached for the new one, which avoids double calls.
            if (e.OldElement != null && Control != null)
            {
                Control.StartTrackingTouch -= Control_StartTrackingTouch;
                Control.ProgressChanged -= Control_ProgressChanged;
                Control.StopTrackingTouch -= Control_StopTrackingTouch;
            }

            if (e.NewElement != null && Control != null)
            {
                Control.StartTrackingTouch += Control_StartTrackingTouch;
                Control.ProgressChanged += Control_ProgressChanged;
                Control.StopTrackingTouch += Control_StopTrackingTouch;

                if (e.NewElement is OneWaySlider oneWaySlider)
                {
                    StyleSlider(oneWaySlider.Auto);
                }
            }
        }

        #endregion
        #region Methods

        private void Control_StartTrackingTouch(object sender, SeekBar.StartTrackingTouchEventArgs e)
        {
            if (Element is OneWaySlider oneWaySlider)
            {
                oneWaySlider.SlideStartedCommand?.Execute(null);
            }
        }
        private void Control_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            if (Element is OneWaySlider oneWaySlider)
            {
                // Android SeekBar also raises ProgressChanged for changes made in code, and no
                // user check is made here, so SlidingCommand runs for those changes too. Progress
                // 250 is sent as 25.0.
                oneWaySlider.SlidingCommand?.Execute(e.SeekBar.Progress / 10d);
            }
        }
        private void Control_StopTrackingTouch(object sender, SeekBar.StopTrackingTouchEventArgs e)
        {
            if (Element is OneWaySlider oneWaySlider)
            {
                // Runs once per release, with the final progress scaled the same way.
                oneWaySlider.SlideCompletedCommand?.Execute(e.SeekBar.Progress / 10d);
            }
        }
        private const string LIGHT_TINT = "#333333";
        private const string LIGHT_AUTO_TINT = "#999999";
        private const string DARK_TINT = "#F5F5F5";
        private const string DARK_AUTO_TINT = "#999999";
        private void StyleSlider(bool isAuto)
        {
            Android.Graphics.Color sliderColor;
            int thumbResourceId;

            if (isAuto)
            {
                // In auto mode both theme branches resolve to LIGHT_AUTO_TINT, so auto looks the
                // same in either theme and uses a single thumb drawable.
                sliderColor = PersistenceManager.Instance.PreferedAppColorTheme == AppColorThemeEnum.Light
                ? ColorExtensions.ToAndroid(Xamarin.Forms.Color.FromHex(LIGHT_AUTO_TINT))
                : ColorExtensions.ToAndroid(Xamarin.Forms.Color.FromHex(LIGHT_AUTO_TINT));
                thumbResourceId = Resource.Drawable.OneWaySlider;

                Control.SetThumb(Resources.GetDrawable(thumbResourceId, Context.Theme));

                // Progress and its background get the same tint with Src mode, which replaces the
                // drawable's pixels with the tint color, so the filled and unfilled parts of the
                // track look alike.
                Control.ProgressTintList = ColorStateList.ValueOf(sliderColor);
                Control.ProgressTintMode = PorterDuff.Mode.Src;

                Control.ProgressBackgroundTintList = ColorStateList.ValueOf(sliderColor);
                Control.ProgressBackgroundTintMode = PorterDuff.Mode.Src;
            }
            else
            {
                // Outside auto mode, a Light theme gets DARK_TINT with OneWayCircleDark, and any
                // other theme gets LIGHT_TINT with OneWayCircleLight.
                sliderColor = PersistenceManager.Instance.PreferedAppColorTheme == AppColorThemeEnum.Light
                ? ColorExtensions.ToAndroid(Xamarin.Forms.Color.FromHex(DARK_TINT))
                : ColorExtensions.ToAndroid(Xamarin.Forms.Color.FromHex(LIGHT_TINT));
                thumbResourceId = PersistenceManager.Instance.PreferedAppColorTheme == AppColorThemeEnum.Light ? Resource.Drawable.OneWayCircleDark : Resource.Drawable.OneWayCircleLight;

                Control.SetThumb(Resources.GetDrawable(thumbResourceId, Context.Theme));

                Control.ProgressTintList = ColorStateList.ValueOf(sliderColor);
                Control.ProgressTintMode = PorterDuff.Mode.Src;

                Control.ProgressBackgroundTintList = ColorStateList.ValueOf(sliderColor);
                Control.ProgressBackgroundTintMode = PorterDuff.Mode.Src;
            }
        }

        #endregion
    }
}
