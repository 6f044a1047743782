/*
 * Sets the thumb image of a OneWaySwitch's native switch to one of three drawables: auto, manual
 * on or manual off. The drawable ids are fixed in the constructor from the persisted color theme,
 * so a theme change only reaches renderers created afterwards. Styling runs when an element is
 * attached and again whenever IsToggled or Auto changes.
 */
using System.ComponentModel;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(OneWaySwitch), typeof(TORMETO.Droid.Renderers.OneWaySwitchRenderer))]

namespace TORMETO.Droid.Renderers
{
    public class OneWaySwitchRenderer : SwitchRenderer
    {
        readonly int _thumbManualOnResourceId;
        readonly int _thumbManualOffResourceId;
        readonly int _thumbAutoResourceId;

        public OneWaySwitchRenderer(Android.Content.Context context) : base(context)
        {
            // Dark theme takes the _dark variants; the early return keeps the light assignments
            // below from overwriting them.
            if (PersistenceManager.Instance.PreferedAppColorTheme == AppColorThemeEnum.Dark)
            {
                _thumbManualOnResourceId = Resource.Drawable.tormeto_switch_thumb_manual_on_dark;
                _thumbManualOffResourceId = Resource.Drawable.tormeto_switch_thumb_manual_off_dark;
                _thumbAutoResourceId = Resource.Drawable.tormeto_switch_thumb_auto_dark;
                return;
            }

            _thumbManualOnResourceId = Resource.Drawable.tormeto_switch_thumb_manual_on;
            _thumbManualOffResourceId = Resource.Drawable.tormeto_switch_thumb_manual_off;
            _thumbAutoResourceId = Resource.Drawable.tormeto_switch_thumb_auto;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Element is OneWaySwitch o)
            {
                switch (e.PropertyName)
                {
                    // Both properties feed one thumb choice, so a change to either restyles with
                    // the current pair of values.
                    case nameof(o.IsToggled):
                    case nameof(o.Auto):
                        StyleSwitch(o.Auto, o.IsToggled);
                        break;
                }
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            // Control exists only after the base has created the native switch, and a null
            // NewElement means no element is being attached.
            if (Control != null && e.NewElement != null)
            {
                if (e.NewElement is OneWaySwitch o)
                    StyleSwitch(o.Auto, o.IsToggled);
            }
        }

        /// <summary>
        /// Auto wins over the toggle state. For example, Auto true shows the auto thumb whatever
        /// IsToggled is, while Auto false with IsToggled true shows the manual-on thumb.
        /// </summary>
        void StyleSwitch(bool isAuto, bool isToggled)
        {
            if (Control != null && isAuto)
            {
                Control.ThumbDrawable = Resources.GetDrawable(_thumbAutoResourceId, Context.Theme);
                return;
            }

            Control.ThumbDrawable = Resources.GetDrawable(isToggled ? _thumbManualOnResourceId : _thumbManualOffResourceId, Context.Theme);
        }
    }
}
