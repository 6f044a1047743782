/*
 * Draws a horizontal hue strip with a thin border and a rounded tracker that marks the current
 * hue, and lets the user drag along it. Hue is in degrees and runs from 360 at the left edge to 0
 * at the right; HueToPoint and PointToHue convert between hue and position. A touch counts only if
 * it starts inside the strip. Moves then raise HueChanging, and the release raises HueChanged.
 * SetHue moves the tracker without raising either event.
 */
using TORMETO.Droid.ColorPicker.EventArguments;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Runtime;
using System;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using TORMETO.Droid.ColorPicker.ColorUtils;

namespace TORMETO.Droid.ColorPicker
{
    public class HuePickerView : Android.Views.View
    {
        #region Constructors

        public HuePickerView(Context context, Color color) : base(context, null)
        {
            // There are 361 gradient stops, one per whole degree from 360 down to 0, so index 0 is
            // hue 360 at the left. HUE_RANGE is a float, so i / HUE_RANGE gives fractions such as
            // 180 / 360 = 0.5 rather than integer zero.
            _hues = new int[361];

            var index = 0;

            for (var i = _hues.Length - 1; i >= 0; i--)
            {
                _hues[index] = (int)ColorUtils.ColorExtensions.ColorFromHSV(i / HUE_RANGE, 1, 1, 255);
                ++index;
            }
            var hsv = ColorUtils.ColorExtensions.ColorToHSV(color);
            _hue = hsv.Hue;

            _density = Context.Resources.DisplayMetrics.Density;
            // Border width and tracker offset are given in dp and converted to pixels once here;
            // at density 2 each becomes 4 px.
            _rectangleTrackerOffset *= _density;
            _borderWidthPx *= _density;

            _borderPaint = new Paint();
            _huePaint = new Paint();

            _hueTrackerPaint = new Paint()
            {
                Color = _sliderTrackerColor,
                StrokeWidth = 2 * _density,
                AntiAlias = true
            };

            _hueTrackerPaint.SetStyle(Paint.Style.Stroke);

            Focusable = true;
            FocusableInTouchMode = true;
        }

        #endregion
        #region Variables

        private const float HUE_RANGE = 360f;
        private const int HUE_INDICATOR_CORNER_RADIUS = 2;

        private readonly float _borderWidthPx = 2;
        private readonly float _rectangleTrackerOffset = 2;
        private readonly int[] _hues;
        private readonly float _density = 1;

        private float _hue;
        private Color _sliderTrackerColor = Color.Argb(255, 28, 28, 28);
        private Color _borderColor = Color.Argb(255, 28, 28, 28);
        private Point _startTouchPoint;
        private Paint _borderPaint;
        private Paint _huePaint;
        private Paint _hueTrackerPaint;
        private RectF _hueRect;
        private RectF _borderRect;
        private Shader _hueShader;

        #endregion
        #region Events

        public event EventHandler<HueChangeEventArgs> HueChanging;
        public event EventHandler<HueChangeEventArgs> HueChanged;

        #endregion
        #region LifeCycle
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // The border fills the padded area, and the hue strip is inset by the border width on
            // every side, so the border shows as a frame around the gradient. Both rectangles are
            // set here, before OnDraw and touch handling read them.
            _borderRect = new RectF()
            {
                Left = PaddingLeft,
                Right = Width - PaddingRight,
                Top = PaddingTop,
                Bottom = Height - PaddingBottom
            };

            _hueRect = new RectF()
            {
                Left = PaddingLeft + _borderWidthPx,
                Right = Width - PaddingRight - _borderWidthPx,
                Top = PaddingTop + _borderWidthPx,
                Bottom = Height - PaddingBottom - _borderWidthPx
            };
        }
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            _borderPaint.Color = _borderColor;
            canvas.DrawRect(_borderRect, _borderPaint);

            // The gradient shader is built on the first draw only, from the strip bounds at that
            // moment.
            if (_hueShader == null)
            {
                using (_hueShader = new LinearGradient(_hueRect.Left, _hueRect.Top, _hueRect.Right, _hueRect.Bottom, _hues, null, Shader.TileMode.Clamp))
                    _huePaint.SetShader(_hueShader);
            }

            canvas.DrawRect(_hueRect, _huePaint);

            // The tracker is a thin rounded rectangle centred on the hue's x position and as tall
            // as the strip.
            var halfSlideTrackerWidthPx = (_rectangleTrackerOffset * _density) / 2;
            var hueTrackerPoint = HueToPoint(_hue);
            var rectF = new RectF()
            {
                Left = hueTrackerPoint.X - halfSlideTrackerWidthPx,
                Right = hueTrackerPoint.X + halfSlideTrackerWidthPx,
                Top = _hueRect.Top,
                Bottom = _hueRect.Bottom
            };
            canvas.DrawRoundRect(rectF, HUE_INDICATOR_CORNER_RADIUS, HUE_INDICATOR_CORNER_RADIUS, _hueTrackerPaint);
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            var updated = false;

            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // The start point decides whether the whole gesture edits the hue. Down
                    // changes the hue but raises neither event.
                    _startTouchPoint = new Point((int)e.GetX(), (int)e.GetY());
                    updated = MoveTrackersIfNeeded(e);
                    break;
                case MotionEventActions.Move:
                    updated = MoveTrackersIfNeeded(e);
                    if (updated)
                        HueChanging?.Invoke(this, new HueChangeEventArgs(_hue));
                    break;
                case MotionEventActions.Up:
                    updated = MoveTrackersIfNeeded(e);
                    if (updated)
                        HueChanged?.Invoke(this, new HueChangeEventArgs(_hue));
                    _startTouchPoint = null;
                    break;
            }

            if (updated)
                Invalidate();

            // Returning false for a Down outside the strip tells Android that this view does not
            // handle the gesture, so it gets no further events for it.
            return updated;
        }

        #endregion
        #region Methods
        /// <summary>
        /// Moves the tracker only and raises no events, so the parent can sync the hue without
        /// feedback.
        /// </summary>
        public void SetHue(float hue)
        {
            if (_hue != hue)
            {
                _hue = hue;
                Invalidate();
            }
        }
        private bool MoveTrackersIfNeeded(MotionEvent e)
        {
            var updated = false;

            if (_startTouchPoint == null)
                return false;

            // Only the start point has to lie in the strip; later moves outside it still change
            // the hue, clamped by PointToHue.
            if (_hueRect.Contains(_startTouchPoint.X, _startTouchPoint.Y))
            {
                _hue = PointToHue(e.GetX());
                updated = true;
            }

            return updated;
        }
        /// <summary>
        /// Maps hue to x measured from the right edge: with left 10 and width 300, hue 90 gives 300
        /// - 75 + 10 = 235.
        /// </summary>
        private Point HueToPoint(float hue)
        {
            var width = _hueRect.Width();

            var point = new Point()
            {
                Y = (int)_hueRect.Top,

                X = (int)((width - (hue * width / HUE_RANGE)) + _hueRect.Left)
            };

            return point;
        }

        /// <summary>
        /// Reverses HueToPoint: x = 235 gives offset 225, and 360 - 225 * 360 / 300 = 90. Points
        /// left of the strip give 360, and points right of it give 0.
        /// </summary>
        private float PointToHue(float x)
        {
            var width = _hueRect.Width();

            if (x < _hueRect.Left)
                x = 0;
            else if (x > _hueRect.Right)
                x = width;
            else
                x = x - _hueRect.Left;

            return HUE_RANGE - (x * HUE_RANGE / width);
        }

        #endregion
    }
}
