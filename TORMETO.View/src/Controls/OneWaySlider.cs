using System.Windows.Input;
using Xamarin.Forms;

namespace TORMETO.View.Controls
{
    /// <summary>
    /// Slider whose Value is only shown: the platform renderer reports the user's drag through the
    /// three commands instead of writing Value back. Auto switches the renderer to the auto look.
    /// </summary>
    public class OneWaySlider : Slider
    {
        public static readonly BindableProperty AutoProperty = BindableProperty.Create(nameof(Auto), typeof(bool), typeof(OneWaySlider), false);

        public static readonly BindableProperty SlideStartedCommandProperty = BindableProperty.Create(nameof(SlideStartedCommand), typeof(ICommand), typeof(OneWaySlider));

        public static readonly BindableProperty SlidingCommandProperty = BindableProperty.Create(nameof(SlidingCommand), typeof(ICommand), typeof(OneWaySlider));

        public static readonly BindableProperty SlideCompletedCommandProperty = BindableProperty.Create(nameof(SlideCompletedCommand), typeof(ICommand), typeof(OneWaySlider));

        public bool Auto
        {
            get => (bool)GetValue(AutoProperty);
            set => SetValue(AutoProperty, value);
        }

        public ICommand SlideStartedCommand
        {
            get => (ICommand)GetValue(SlideStartedCommandProperty);
            set => SetValue(SlideStartedCommandProperty, value);
        }

        public ICommand SlidingCommand
        {
            get => (ICommand)GetValue(SlidingCommandProperty);
            set => SetValue(SlidingCommandProperty, value);
        }

        public ICommand SlideCompletedCommand
        {
            get => (ICommand)GetValue(SlideCompletedCommandProperty);
            set => SetValue(SlideCompletedCommandProperty, value);
        }
    }
}
