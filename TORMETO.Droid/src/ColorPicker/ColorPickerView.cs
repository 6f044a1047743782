/*
 * Edits a color as hue, saturation and value through two child views: a saturation-value square
 * stacked above a hue strip. The child views report user input through events. The handlers store
 * the new components and rebuild Color, whose setter pushes the components back to both children
 * and raises ColorChanged. Hue drags only repaint the square until the drag ends, and then the
 * color is committed. Alpha is taken once from the starting color and used for every rebuilt
 * color.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using TORMETO.Droid.ColorPicker.EventArguments;
using TORMETO.Droid.ColorPicker.ColorUtils;
using System;
using TORMETO.Droid.Extensions;

namespace TORMETO.Droid.ColorPicker
{
    public class ColorPickerView : ViewGroup
    {
        #region Constructors

        public ColorPickerView(Context context, Color color) : base(context)
        {
            _color = color;

            var hsvColor = _color.ColorToHSV();

            _hue = hsvColor.Hue;
            _saturation = hsvColor.Saturation;
            _value = hsvColor.Value;

            // Alpha is read only here, so every color rebuilt from HSV reuses it, even after Color
            // is assigned a value with another alpha.
            _alpha = Color.GetAlphaComponent((int)_color);

            _saturationValuePickerView = new SaturationValuePickerView(Context, _color);
            _saturationValuePickerView.SaturationBrightnessChanged += OnSaturationValueChanged;

            _huePickerView = new HuePickerView(Context, _color);
            _huePickerView.HueChanging += OnHueChanging;
            _huePickerView.HueChanged += OnHueChanged;


            AddView(_saturationValuePickerView);
            AddView(_huePickerView);
        }

        #endregion
        #region Variables

        private const int HUE_PICKER_HEIGHT_RATIO = 15;
        private const int SATURATION_BRIGHTNESS_PICKER_HEIGHT_RATIO = 80;
        private const int VIEW_SPACING_RATIO = 5;
        private const int HUE_RANGE = 360;

        private readonly int _alpha;
        private readonly SaturationValuePickerView _saturationValuePickerView;
        private readonly HuePickerView _huePickerView;
        private float _hue;
        private float _saturation;
        private float _value;
        private Color _color;
        private int _huePickerViewHeight;
        private int _satbrightPickerViewHeight;
        private int _viewSpace;

        #endregion
        #region Properties

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                if (_color != value)
                {
                    _color = value;

                    var hsv = _color.ColorToHSV();

                    // Black carries no hue or saturation, so only value is taken and the earlier
                    // hue and saturation survive; a grey likewise keeps the earlier hue. Dragging
                    // back out of black or grey then returns to the earlier hue.
                    if (hsv.Value == 0)
                    {
                        _value = hsv.Value;
                    }
                    else if (hsv.Saturation == 0)
                    {
                        _saturation = hsv.Saturation;
                        _value = hsv.Value;
                    }
                    else
                    {
                        _hue = hsv.Hue;
                        _saturation = hsv.Saturation;
                        _value = hsv.Value;
                    }

                    _saturationValuePickerView.SetHueSaturationValue(_hue, _saturation, _value);
                    _huePickerView.SetHue(_hue);

                    // Raised only when the color actually differs, which ends the renderer's
                    // two-way sync instead of echoing the same color back and forth.
                    ColorChanged?.Invoke(this, new ColorChangedEventArgs(_color));
                }
            }
        }

        #endregion
        #region Events

        public event EventHandler<ColorChangedEventArgs> ColorChanged;

        #endregion
        #region LifeCycle

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            // Heights are percentages of bottom: 80 for the square, 5 for the gap and 15 for the
            // hue strip, adding up to 100. With top 0 and bottom 1000, the square spans 0 to 800
            // and the strip spans 850 to 1000.
            _huePickerViewHeight = (bottom * HUE_PICKER_HEIGHT_RATIO) / 100;
            _satbrightPickerViewHeight = (bottom * SATURATION_BRIGHTNESS_PICKER_HEIGHT_RATIO) / 100;
            _viewSpace = (bottom * VIEW_SPACING_RATIO) / 100;

            _saturationValuePickerView.Layout(left, top, right, _satbrightPickerViewHeight);
            _huePickerView.Layout(left, top + _satbrightPickerViewHeight + _viewSpace, right, top + _satbrightPickerViewHeight + _viewSpace + _huePickerViewHeight);
        }

        #endregion
        #region Methods

        private void OnSaturationValueChanged(object Sender, SaturationValueChangedEventArgs args)
        {
            _saturation = args.Saturation;
            _value = args.Value;

            UpdateColorFromHsva();
        }
        private void OnHueChanging(object sender, HueChangeEventArgs args)
        {
            // During a drag only the square is repainted with the new hue; Color and ColorChanged
            // wait for HueChanged.
            _hue = args.Hue;
            _saturationValuePickerView.SetHueSaturationValue(_hue, _saturation, _value);
        }
        private void OnHueChanged(object sender, HueChangeEventArgs args)
        {
            _hue = args.Hue;
            UpdateColorFromHsva();
        }
        private void UpdateColorFromHsva()
        {
            // Hue is stored in degrees, but ColorFromHSV takes it as a fraction, so 180 becomes
            // 0.5. Assigning through Color runs the setter's black and grey rules and notifies
            // listeners.
            Color = ColorUtils.ColorExtensions.ColorFromHSV(_hue / HUE_RANGE, _saturation, _value, _alpha);
        }

        #endregion
    }
}
