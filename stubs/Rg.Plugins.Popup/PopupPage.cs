// Stand-in for Rg.Plugins.Popup: the popup page and its animation settings, which are kept but not played. A click on
// its background (SendBackgroundClick, as the platform sends it) removes it if CloseWhenBackgroundIsClicked.
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(FadeAnimation), typeof(PopupPage));

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public FadeAnimation Animation
        {
            get => (FadeAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public void SendBackgroundClick()
        {
            if (CloseWhenBackgroundIsClicked)
                PopupNavigation.Instance.RemovePageAsync(this);
        }

        // A popup does not consume back by default: the caller then closes it.
        protected override bool OnBackButtonPressed() => false;
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class FadeAnimation
    {
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }

    public class ScaleAnimation : FadeAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center
    }
}
