/*
 * Keeps two values. LiveValue places the knob through UpdateKnobPosition. Value takes LiveValue
 * only in EndSlide, and outside a slide each change to Value is copied into LiveValue. A pan flows
 * through OnPanUpdated and FractionToValue into LiveValue; the knob's fraction at pan start is
 * saved, and each Running event adds the finger's total travel to it. Every part lives on one
 * AbsoluteLayout: the bar and knob are placed proportionally, and the step labels are rebuilt when
 * StepItems or Orientation change. Colour, radius and alternate changes go through UpdateColors,
 * which also repositions the knob, because its size follows the radius.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Controls.Sliders
{
    /// <summary>
    /// Slider drawn with Forms views: a bar, a round knob and, with StepItems, one label per step.
    /// A pan on the slider moves the knob: LiveValue follows the finger and Value is set when the
    /// finger lifts. With StepItems the value is the step index, from 0 to the item count - 1;
    /// otherwise it runs from Minimum to Maximum. Alternate, or an engaged AutoMode, shows the
    /// alternate colours and knob radius.
    /// Each slide reports on two command sets: StartSlide/Sliding/SlidedCommand and
    /// Changing/ChangingLevel/ChangeLevelCommand. Between OnDisappearing and OnAppearing the slider
    /// ignores pans; it starts active.
    /// </summary>
    public class StepSlider : ContentView
    {
        #region Bindable Properties

        /// <summary>
        /// A Value arriving mid-slide is not kept for later: EndSlide then writes LiveValue over
        /// it.
        /// </summary>
        public static readonly BindableProperty ValueProperty = Create(nameof(Value), typeof(double), 0d, BindingMode.TwoWay, (slider, oldValue, newValue) =>
        {
            // A value pushed in while the user is sliding would make the knob jump under the finger.
            if (!slider.IsChanging)
                slider.LiveValue = (double)newValue;
        });
        /// <summary>
        /// Two-way, so a binding can follow the value while the finger is still moving. Every
        /// change repositions the knob.
        /// </summary>
        public static readonly BindableProperty LiveValueProperty = Create(nameof(LiveValue), typeof(double), 0d, BindingMode.TwoWay, (slider, oldValue, newValue) => slider.UpdateKnobPosition());
        /// <summary>
        /// Two-way, so the view model sees the slide state. It also decides whether Value changes
        /// reach LiveValue.
        /// </summary>
        public static readonly BindableProperty IsChangingProperty = Create(nameof(IsChanging), typeof(bool), false, BindingMode.TwoWay);
        /// <summary>
        /// Only AutoModeEnum.Auto switches to the alternate look, through IsAlternate.
        /// </summary>
        public static readonly BindableProperty AutoModeProperty = Create(nameof(AutoMode), typeof(AutoModeEnum), default(AutoModeEnum), BindingMode.OneWay, Redraw);
        public static readonly BindableProperty AlternateProperty = Create(nameof(Alternate), typeof(bool), false, BindingMode.OneWay, Redraw);
        /// <summary>
        /// Only replacing the whole collection rebuilds the labels. Items added to or removed from
        /// the same collection fire nothing here.
        /// </summary>
        public static readonly BindableProperty StepItemsProperty = Create(nameof(StepItems), typeof(IEnumerable<string>), null, BindingMode.OneWay, (slider, oldValue, newValue) => slider.CreateStepLabels());
        /// <summary>
        /// The axis decides where the labels sit and which side of the bar is proportional, so the
        /// labels and bar layout are redone.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = Create(nameof(Orientation), typeof(OrientationEnum), OrientationEnum.Vertical, BindingMode.OneWay, (slider, oldValue, newValue) => slider.CreateStepLabels());
        /// <summary>
        /// Minimum and Maximum apply only when StepItems is null or empty; with steps, the range is
        /// the index range.
        /// </summary>
        public static readonly BindableProperty MinimumProperty = Create(nameof(Minimum), typeof(double), 0d, BindingMode.OneWay, (slider, oldValue, newValue) => slider.UpdateKnobPosition());
        public static readonly BindableProperty MaximumProperty = Create(nameof(Maximum), typeof(double), 100d, BindingMode.OneWay, (slider, oldValue, newValue) => slider.UpdateKnobPosition());
        public static readonly BindableProperty BarColorProperty = Create(nameof(BarColor), typeof(Color), Color.Default, BindingMode.OneWay, Redraw);
        public static readonly BindableProperty KnobColorProperty = Create(nameof(KnobColor), typeof(Color), Color.Default, BindingMode.OneWay, Redraw);
        public static readonly BindableProperty KnobBorderColorProperty = Create(nameof(KnobBorderColor), typeof(Color), Color.Default, BindingMode.OneWay, Redraw);
        public static readonly BindableProperty AlternateBarColorProperty = Create(nameof(AlternateBarColor), typeof(Color), Color.Default, BindingMode.OneWay, Redraw);
        public static readonly BindableProperty AlternateKnobColorProperty = Create(nameof(AlternateKnobColor), typeof(Color), Color.Default, BindingMode.OneWay, Redraw);
        public static readonly BindableProperty AlternateKnobBorderColorProperty = Create(nameof(AlternateKnobBorderColor), typeof(Color), Color.Default, BindingMode.OneWay, Redraw);
        /// <summary>
        /// The radius sets the knob's corner rounding and half its size. It also shortens the bar
        /// length that a pan maps onto.
        /// </summary>
        public static readonly BindableProperty KnobRadiusProperty = Create(nameof(KnobRadius), typeof(double), 12d, BindingMode.OneWay, Redraw);
        public static readonly BindableProperty AlternateKnobRadiusProperty = Create(nameof(AlternateKnobRadius), typeof(double), 12d, BindingMode.OneWay, Redraw);
        public static readonly BindableProperty StartSlideCommandProperty = Create(nameof(StartSlideCommand), typeof(ICommand));
        public static readonly BindableProperty SlidingCommandProperty = Create(nameof(SlidingCommand), typeof(ICommand));
        public static readonly BindableProperty SlidedCommandProperty = Create(nameof(SlidedCommand), typeof(ICommand));
        public static readonly BindableProperty KnobTappedCommandProperty = Create(nameof(KnobTappedCommand), typeof(ICommand));
        public static readonly BindableProperty ChangingCommandProperty = Create(nameof(ChangingCommand), typeof(ICommand));
        public static readonly BindableProperty ChangingLevelCommandProperty = Create(nameof(ChangingLevelCommand), typeof(ICommand));
        public static readonly BindableProperty ChangeLevelCommandProperty = Create(nameof(ChangeLevelCommand), typeof(ICommand));

        /// <summary>
        /// Wraps the typed callback in a BindingPropertyChangedDelegate that casts the bindable to
        /// StepSlider. A null callback stays null, so that property registers no handler.
        /// </summary>
        private static BindableProperty Create(string propertyName, Type returnType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay, Action<StepSlider, object, object> propertyChanged = null)
        {
            return BindableProperty.Create(propertyName, returnType, typeof(StepSlider), defaultValue, defaultBindingMode,
                propertyChanged: propertyChanged == null ? null : (BindableProperty.BindingPropertyChangedDelegate)((bindable, oldValue, newValue) => propertyChanged((StepSlider)bindable, oldValue, newValue)));
        }

        /// <summary>
        /// Shared by every colour, radius and alternate property, since any of them can change the
        /// knob's look or size.
        /// </summary>
        private static void Redraw(StepSlider slider, object oldValue, object newValue) => slider.UpdateColors();

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public double LiveValue { get => (double)GetValue(LiveValueProperty); set => SetValue(LiveValueProperty, value); }
        public bool IsChanging { get => (bool)GetValue(IsChangingProperty); set => SetValue(IsChangingProperty, value); }
        public AutoModeEnum AutoMode { get => (AutoModeEnum)GetValue(AutoModeProperty); set => SetValue(AutoModeProperty, value); }
        public bool Alternate { get => (bool)GetValue(AlternateProperty); set => SetValue(AlternateProperty, value); }
        public IEnumerable<string> StepItems { get => (IEnumerable<string>)GetValue(StepItemsProperty); set => SetValue(StepItemsProperty, value); }
        public OrientationEnum Orientation { get => (OrientationEnum)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public Color BarColor { get => (Color)GetValue(BarColorProperty); set => SetValue(BarColorProperty, value); }
        public Color KnobColor { get => (Color)GetValue(KnobColorProperty); set => SetValue(KnobColorProperty, value); }
        public Color KnobBorderColor { get => (Color)GetValue(KnobBorderColorProperty); set => SetValue(KnobBorderColorProperty, value); }
        public Color AlternateBarColor { get => (Color)GetValue(AlternateBarColorProperty); set => SetValue(AlternateBarColorProperty, value); }
        public Color AlternateKnobColor { get => (Color)GetValue(AlternateKnobColorProperty); set => SetValue(AlternateKnobColorProperty, value); }
        public Color AlternateKnobBorderColor { get => (Color)GetValue(AlternateKnobBorderColorProperty); set => SetValue(AlternateKnobBorderColorProperty, value); }
        public double KnobRadius { get => (double)GetValue(KnobRadiusProperty); set => SetValue(KnobRadiusProperty, value); }
        public double AlternateKnobRadius { get => (double)GetValue(AlternateKnobRadiusProperty); set => SetValue(AlternateKnobRadiusProperty, value); }
        public ICommand StartSlideCommand { get => (ICommand)GetValue(StartSlideCommandProperty); set => SetValue(StartSlideCommandProperty, value); }
        public ICommand SlidingCommand { get => (ICommand)GetValue(SlidingCommandProperty); set => SetValue(SlidingCommandProperty, value); }
        public ICommand SlidedCommand { get => (ICommand)GetValue(SlidedCommandProperty); set => SetValue(SlidedCommandProperty, value); }
        public ICommand KnobTappedCommand { get => (ICommand)GetValue(KnobTappedCommandProperty); set => SetValue(KnobTappedCommandProperty, value); }
        public ICommand ChangingCommand { get => (ICommand)GetValue(ChangingCommandProperty); set => SetValue(ChangingCommandProperty, value); }
        public ICommand ChangingLevelCommand { get => (ICommand)GetValue(ChangingLevelCommandProperty); set => SetValue(ChangingLevelCommandProperty, value); }
        public ICommand ChangeLevelCommand { get => (ICommand)GetValue(ChangeLevelCommandProperty); set => SetValue(ChangeLevelCommandProperty, value); }

        #endregion

        /// <summary>
        /// The fixed cross-size of the bar: its width when vertical, its height when horizontal.
        /// The other dimension is proportional and spans the whole slider.
        /// </summary>
        private const double BAR_THICKNESS = 4;

        private readonly AbsoluteLayout _canvas = new AbsoluteLayout();
        private readonly BoxView _bar = new BoxView();
        private readonly Frame _knob = new Frame { Padding = 0, HasShadow = false };
        private readonly List<Label> _stepLabels = new List<Label>();
        /// <summary>
        /// Cleared by OnDisappearing and set again by OnAppearing; while false, OnPanUpdated
        /// returns at once.
        /// </summary>
        private bool _isActive = true;
        /// <summary>
        /// The knob's position from 0 to 1 when the pan began. Running events add the finger's
        /// travel to it.
        /// </summary>
        private double _slideStartFraction;

        public StepSlider()
        {
            // The pan is recognized on the whole slider, not just the knob. The knob moves by the
            // finger's travel rather than jumping to where the finger is.
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
            // A tap on the knob runs KnobTappedCommand with a null parameter.
            _knob.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Execute(KnobTappedCommand, null)) });

            _canvas.Children.Add(_bar);
            _canvas.Children.Add(_knob);
            Content = _canvas;

            // Called even with no StepItems, because this call also sets the bar's layout flags
            // and bounds. UpdateColors then applies the default colours and radius.
            CreateStepLabels();
            UpdateColors();
        }

        /// <summary>
        /// Called when the view holding the slider is shown: pans move the knob again.
        /// </summary>
        public void OnAppearing()
        {
            _isActive = true;
        }

        /// <summary>
        /// Called when the view holding the slider is hidden. A slide still running ends as if the
        /// finger had lifted, so the view model does not stay in its changing state.
        /// </summary>
        public void OnDisappearing()
        {
            _isActive = false;

            // EndSlide commits LiveValue to Value and runs SlidedCommand and ChangeLevelCommand,
            // as a lifted finger would.
            if (IsChanging)
                EndSlide();
        }

        #region Slide

        private bool IsVertical => Orientation == OrientationEnum.Vertical;

        /// <summary>
        /// Counts by enumerating StepItems on each access. Null or empty counts as 0, which makes
        /// the slider continuous.
        /// </summary>
        private int StepCount => StepItems?.Count() ?? 0;

        /// <summary>
        /// For example, three step items give the range 0 to 2, whatever Minimum and Maximum hold.
        /// </summary>
        private double RangeMinimum => StepCount > 0 ? 0 : Minimum;

        private double RangeMaximum => StepCount > 0 ? StepCount - 1 : Maximum;

        private double CurrentKnobRadius => IsAlternate ? AlternateKnobRadius : KnobRadius;

        private bool IsAlternate => Alternate || AutoMode == AutoModeEnum.Auto;

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // Completed and Canceled are dropped too. OnDisappearing has already ended any slide
            // that was running.
            if (!_isActive)
                return;

            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    // Starts from the knob's current fraction, not from where the finger touched.
                    _slideStartFraction = ValueToFraction(LiveValue);
                    IsChanging = true;
                    Execute(StartSlideCommand, null);
                    Execute(ChangingCommand, null);
                    break;

                case GestureStatus.Running:
                    // The knob moves by the finger's travel along the bar; up is higher when vertical.
                    double length = (IsVertical ? Height : Width) - 2 * CurrentKnobRadius;
                    // For example, height 200 and radius 12 give a length of 176. A finger moved
                    // up 44 has TotalY -44, so the travel is 0.25. A start fraction of 0.5 then
                    // becomes 0.75, which is 75 on a 0 to 100 range.
                    double travel = length > 0 ? (IsVertical ? -e.TotalY : e.TotalX) / length : 0;
                    double value = FractionToValue(_slideStartFraction + travel);

                    // With steps, the snapped index often stays the same from one event to the
                    // next. Commands then fire only when the knob actually lands on a new step.
                    if (value != LiveValue)
                    {
                        LiveValue = value;
                        Execute(SlidingCommand, value);
                        Execute(ChangingLevelCommand, value);
                    }
                    break;

                case GestureStatus.Completed:
                case GestureStatus.Canceled:
                    // A slide ends only once. IsChanging is false when no Started event was seen
                    // or the slide was already ended.
                    if (IsChanging)
                        EndSlide();
                    break;
            }
        }

        private void EndSlide()
        {
            double value = LiveValue;

            // Clearing IsChanging first lets the Value callback copy the value into LiveValue,
            // which already holds it, so the knob does not move.
            IsChanging = false;
            // Set as a platform control sets it, so a OneWay binding on Value stays in place.
            ((IElementController)this).SetValueFromRenderer(ValueProperty, value);
            // Both command sets receive the same final value: the snapped index with steps, or the
            // raw value without.
            Execute(SlidedCommand, value);
            Execute(ChangeLevelCommand, value);
        }

        private double ValueToFraction(double value)
        {
            double range = RangeMaximum - RangeMinimum;

            // Clamped to 0 to 1. For example, the range 10 to 30 with value 25 gives 0.75. A range
            // of zero or less gives 0, which puts the knob at the bottom or left end.
            return range > 0 ? Math.Min(1, Math.Max(0, (value - RangeMinimum) / range)) : 0;
        }

        private double FractionToValue(double fraction)
        {
            // Math.Round rounds an exact half to the even index. With four steps, fraction 1/6
            // gives 0.5, which snaps to 0, and fraction 0.6 gives 1.8, which snaps to 2.
            double value = RangeMinimum + Math.Min(1, Math.Max(0, fraction)) * (RangeMaximum - RangeMinimum);

            // Steps snap to the nearest index.
            return StepCount > 0 ? Math.Round(value) : value;
        }

        private static void Execute(ICommand command, object parameter)
        {
            // A null command, or one whose CanExecute returns false, is skipped without error.
            if (command?.CanExecute(parameter) ?? false)
            {
                command.Execute(parameter);
            }
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Steps get their labels beside a vertical bar and under a horizontal one, evenly spread
        /// from the first step at the bottom (or left) to the last.
        /// </summary>
        private void CreateStepLabels()
        {
            // Clears the labels of the previous StepItems or orientation before new ones are
            // added.
            foreach (var label in _stepLabels)
                _canvas.Children.Remove(label);

            _stepLabels.Clear();

            var items = StepItems?.ToList() ?? new List<string>();

            for (int i = 0; i < items.Count; i++)
            {
                // For example, three items give fractions 0, 0.5 and 1. A single item gets 0 and
                // sits at the bottom or left end.
                double fraction = items.Count > 1 ? (double)i / (items.Count - 1) : 0;
                var label = new Label { Text = items[i], FontSize = 12 };

                // A dynamic resource, so replacing TextSecondaryTint in the resources recolours
                // the existing labels.
                label.SetDynamicResource(Label.TextColorProperty, "TextSecondaryTint");
                AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.PositionProportional);
                // A proportional x of 1 puts a label's right edge at the right edge of the layout.
                // A y of 1 - fraction puts the first step at the bottom.
                AbsoluteLayout.SetLayoutBounds(label, IsVertical
                    ? new Rectangle(1, 1 - fraction, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize)
                    : new Rectangle(fraction, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                _stepLabels.Add(label);
                _canvas.Children.Add(label);
            }

            // The bar is centred on both axes, with a fixed thickness and a length that spans the
            // whole slider.
            AbsoluteLayout.SetLayoutFlags(_bar, AbsoluteLayoutFlags.PositionProportional | (IsVertical ? AbsoluteLayoutFlags.HeightProportional : AbsoluteLayoutFlags.WidthProportional));
            AbsoluteLayout.SetLayoutBounds(_bar, IsVertical ? new Rectangle(0.5, 0.5, BAR_THICKNESS, 1) : new Rectangle(0.5, 0.5, 1, BAR_THICKNESS));
            UpdateKnobPosition();
        }

        private void UpdateColors()
        {
            // Read once, so the bar and knob cannot end up in different looks.
            bool alternate = IsAlternate;

            _bar.Color = alternate ? AlternateBarColor : BarColor;
            _knob.BackgroundColor = alternate ? AlternateKnobColor : KnobColor;
            _knob.BorderColor = alternate ? AlternateKnobBorderColor : KnobBorderColor;
            // A corner radius equal to half the knob's size turns the square frame into a circle.
            _knob.CornerRadius = (float)CurrentKnobRadius;
            UpdateKnobPosition();
        }

        private void UpdateKnobPosition()
        {
            // Uses LiveValue, so the knob follows the finger during a slide, and Value outside
            // one.
            double fraction = ValueToFraction(LiveValue);
            double diameter = 2 * CurrentKnobRadius;

            AbsoluteLayout.SetLayoutFlags(_knob, AbsoluteLayoutFlags.PositionProportional);
            // With a proportional position, the knob's leading edge sits at fraction × (length −
            // diameter). Its centre therefore travels the bar minus one radius at each end, which
            // is the same length OnPanUpdated divides the finger's travel by.
            AbsoluteLayout.SetLayoutBounds(_knob, IsVertical ? new Rectangle(0.5, 1 - fraction, diameter, diameter) : new Rectangle(fraction, 0.5, diameter, diameter));
        }

        #endregion
    }
}
