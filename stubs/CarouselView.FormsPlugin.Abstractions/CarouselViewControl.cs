// Stand-in for CarouselView.FormsPlugin: CarouselViewControl hands on to the Xamarin.Forms CarouselView; a page change
// (Position, as a swipe sets it) raises PositionSelected. The indicator settings are kept, not drawn.
using System;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum IndicatorsShape
    {
        Circle
    }

    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    /// <summary>
    /// In this stub the control derives from the Xamarin.Forms CarouselView and relies on its
    /// swiping and Position, whereas the plugin's CarouselViewControl derives from View and has its
    /// own platform renderers.
    /// </summary>
    public class CarouselViewControl : Xamarin.Forms.CarouselView
    {
        public static readonly BindableProperty ShowIndicatorsProperty = BindableProperty.Create(nameof(ShowIndicators), typeof(bool), typeof(CarouselViewControl), false);
        public static readonly BindableProperty IndicatorsShapeProperty = BindableProperty.Create(nameof(IndicatorsShape), typeof(IndicatorsShape), typeof(CarouselViewControl), IndicatorsShape.Circle);
        public static readonly BindableProperty IndicatorsTintColorProperty = BindableProperty.Create(nameof(IndicatorsTintColor), typeof(Color), typeof(CarouselViewControl), Color.Default);
        public static readonly BindableProperty CurrentPageIndicatorTintColorProperty = BindableProperty.Create(nameof(CurrentPageIndicatorTintColor), typeof(Color), typeof(CarouselViewControl), Color.Default);

        public event EventHandler<PositionSelectedEventArgs> PositionSelected;

        public bool ShowIndicators { get => (bool)GetValue(ShowIndicatorsProperty); set => SetValue(ShowIndicatorsProperty, value); }
        public IndicatorsShape IndicatorsShape { get => (IndicatorsShape)GetValue(IndicatorsShapeProperty); set => SetValue(IndicatorsShapeProperty, value); }
        public Color IndicatorsTintColor { get => (Color)GetValue(IndicatorsTintColorProperty); set => SetValue(IndicatorsTintColorProperty, value); }
        public Color CurrentPageIndicatorTintColor { get => (Color)GetValue(CurrentPageIndicatorTintColorProperty); set => SetValue(CurrentPageIndicatorTintColorProperty, value); }

        protected override void OnPositionChanged(PositionChangedEventArgs args)
        {
            base.OnPositionChanged(args);
            PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = args.CurrentPosition });
        }

        // The items are the pages themselves (no template): the control hosts them, so they sit in its element tree.
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ItemsSourceProperty.PropertyName && ItemsSource != null)
            {
                foreach (var view in ItemsSource.OfType<View>())
                    view.Parent = this;
            }
        }
    }
}
