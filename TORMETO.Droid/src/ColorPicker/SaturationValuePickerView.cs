using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using TORMETO.Droid.ColorPicker.EventArguments;

namespace TORMETO.Droid.ColorPicker
{
    /// <summary>
    /// Saturation/value square for the current hue: saturation grows to the right, value to the top.
    /// </summary>
    public class SaturationValuePickerView : Android.Views.View
    {
        #region Constructors

        public SaturationValuePickerView(Context context, Color color) : base(context, null)
        {
            var hsv = ColorUtils.ColorExtensions.ColorToHSV(color);
            SetHueSaturationValue(hsv.Hue, hsv.Saturation, hsv.Value);

            _trackerPaint.SetStyle(Paint.Style.Stroke);
        }

        #endregion
        #region Variables

        private const float HUE_RANGE = 360f;
        private const int TRACKER_HALF_SIZE = 12;

        private readonly Paint _saturationPaint = new Paint();
        private readonly Paint _valuePaint = new Paint();
        private readonly Paint _trackerPaint = new Paint() { Color = Color.Argb(255, 28, 28, 28), StrokeWidth = 2, AntiAlias = true };
        private float _hue;
        private float _saturation;
        private float _value;

        #endregion
        #region Events

        public event EventHandler<SaturationValueChangedEventArgs> SaturationBrightnessChanged;

        #endregion
        #region LifeCycle

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            var rect = new RectF() { Left = 0, Top = 0, Right = Width, Bottom = Height };
            var hueColor = (int)ColorUtils.ColorExtensions.ColorFromHSV(_hue / HUE_RANGE, 1, 1, 255);

            // White to the pure hue from left to right, then transparent to black from top to bottom.
            _saturationPaint.SetShader(new LinearGradient(0, 0, Width, 0, new[] { -1, hueColor }, null, Shader.TileMode.Clamp));
            _valuePaint.SetShader(new LinearGradient(0, 0, 0, Height, new[] { 0, unchecked((int)0xFF000000) }, null, Shader.TileMode.Clamp));
            canvas.DrawRect(rect, _saturationPaint);
            canvas.DrawRect(rect, _valuePaint);

            var x = _saturation * Width;
            var y = (1 - _value) * Height;
            canvas.DrawRoundRect(new RectF() { Left = x - TRACKER_HALF_SIZE, Top = y - TRACKER_HALF_SIZE, Right = x + TRACKER_HALF_SIZE, Bottom = y + TRACKER_HALF_SIZE },
                TRACKER_HALF_SIZE, TRACKER_HALF_SIZE, _trackerPaint);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (Width <= 0 || Height <= 0)
                return false;

            // Touches outside the square are clamped to its edges.
            _saturation = Math.Clamp(e.GetX() / Width, 0, 1);
            _value = 1 - Math.Clamp(e.GetY() / Height, 0, 1);
            Invalidate();

            SaturationBrightnessChanged?.Invoke(this, new SaturationValueChangedEventArgs(_saturation, _value));
            return true;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Redraws without raising SaturationBrightnessChanged. Hue is in degrees.
        /// </summary>
        public void SetHueSaturationValue(float hue, float saturation, float value)
        {
            _hue = hue;
            _saturation = saturation;
            _value = value;
            Invalidate();
        }

        #endregion
    }
}
