// Stand-in for Xamarin.Forms.Platform.Android's renderer base classes that TORMETO.Droid derives from, with the members it
// overrides or reads. The headless platform draws nothing and creates no renderer.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Element has no setter, so it stays null, and nothing here calls OnElementChanged or
    /// OnElementPropertyChanged. In Xamarin.Forms, the platform assigns each renderer its element
    /// and calls both of these methods when the element or one of its properties changes.
    /// </summary>
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement) { }
    }

    public abstract class VisualElementRenderer<TElement> : ViewGroup where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; }
        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
        protected virtual void UpdateBackgroundColor() { }
        protected override void OnLayout(bool changed, int l, int t, int r, int b) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(Context context) : base(context) { }
    }

    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        public FrameRenderer(Context context) : base(context) { }
    }

    public class SliderRenderer : ViewRenderer<Slider, SeekBar>
    {
        public SliderRenderer(Context context) : base(context) { }
    }

    public class SwitchRenderer : ViewRenderer<Switch, global::Android.Widget.Switch>
    {
        public SwitchRenderer(Context context) : base(context) { }
    }

    public class ScrollViewRenderer : NestedScrollView
    {
        public ScrollViewRenderer(Context context) : base(context) { }

        public VisualElement Element { get; }
        protected virtual void OnElementChanged(VisualElementChangedEventArgs e) { }
    }

    public class CellRenderer
    {
        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context) => convertView;
    }

    public class ViewCellRenderer : CellRenderer { }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView> { }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) => AColor.Argb((int)(255 * self.A), (int)(255 * self.R), (int)(255 * self.G), (int)(255 * self.B));
        public static Color ToColor(this AColor color) => Color.FromUint((uint)color.ToArgb());
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationPageRenderer(Context context) : base(context) { }
    }
}
