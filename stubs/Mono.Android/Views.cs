// Stand-in for Mono.Android's Android.Views, Android.Widget and Android.Util: views hold their properties and draw
// nothing; the display is a phone's, 1080 x 1920 pixels at density 3 (360 x 640 dp).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Views
{
    /// <summary>
    /// Views only keep what is set on them: nothing is measured, laid out or drawn, so Width,
    /// Height and the paddings stay 0, Invalidate and Layout do nothing, the attribute set is
    /// ignored, and nothing here raises Touch, the seek bar's events or OnSizeChanged, whereas
    /// Android raises each of these.
    /// </summary>
    public class View
    {
        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public Drawable Background { get; set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }
        public int PaddingLeft { get; }
        public int PaddingTop { get; }
        public int PaddingRight { get; }
        public int PaddingBottom { get; }
        public int Width { get; }
        public int Height { get; }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnDetachedFromWindow() { }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public void Invalidate() { }
        public void Layout(int l, int t, int r, int b) { }

        public event EventHandler<TouchEventArgs> Touch;

        public class TouchEventArgs : EventArgs
        {
            public MotionEvent Event { get; }
            public bool Handled { get; set; }
        }
    }

    public abstract class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        public int ChildCount => _children.Count;
        /// <summary>
        /// This only appends the child. Android refuses a child that already has a parent and sets
        /// the parent of a new child; this stub does neither.
        /// </summary>
        public void AddView(View child) => _children.Add(child);
        /// <summary>
        /// An index out of range throws here, whereas Android's getChildAt returns null.
        /// </summary>
        public View GetChildAt(int index) => _children[index];
        protected abstract void OnLayout(bool changed, int l, int t, int r, int b);
    }

    public class MotionEvent
    {
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => Action;
        public int ActionIndex { get; }
        public int GetPointerId(int pointerIndex) => 0;
        public float GetX() => 0;
        public float GetY() => 0;
        public float GetX(int pointerIndex) => 0;
        public float GetY(int pointerIndex) => 0;
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, PointerDown = 5, PointerUp = 6 }
    [Flags] public enum SystemUiFlags { LightStatusBar = 8192 }
    [Flags] public enum StatusBarVisibility { Visible = 0 }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    class WindowManager : IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display
    {
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.Density = 3;
            outMetrics.WidthPixels = 1080;
            outMetrics.HeightPixels = 1920;
        }
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public interface IAttributeSet { }
}

namespace Android.Widget
{
    public class SeekBar : View
    {
        public SeekBar(Context context) : base(context) { }

        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        public int Progress { get; set; }
        public ColorStateList ProgressTintList { get; set; }
        public PorterDuff.Mode ProgressTintMode { get; set; }
        public ColorStateList ProgressBackgroundTintList { get; set; }
        public PorterDuff.Mode ProgressBackgroundTintMode { get; set; }
        public void SetThumb(Drawable thumb) { }

        public class StartTrackingTouchEventArgs : EventArgs { }
        public class ProgressChangedEventArgs : EventArgs { public SeekBar SeekBar { get; } }
        public class StopTrackingTouchEventArgs : EventArgs { public SeekBar SeekBar { get; } }
    }

    public class Switch : View
    {
        public Switch(Context context) : base(context) { }

        public Drawable ThumbDrawable { get; set; }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context) { }

        public Color CacheColorHint { get; set; }
        public void SetSelector(int resID) { }
        protected override void OnLayout(bool changed, int l, int t, int r, int b) { }
    }
}
