using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TORMETO.View.Controls.Expandables
{
    /// <summary>
    /// StackLayout that opens and closes the view made from ExpandableViewTemplate by animating its
    /// own height. The view is created on the first expand and kept afterwards. Setting IsExpanded
    /// starts the animation; Status tells whether one is running.
    /// </summary>
    public class ExpandableStackLayout : StackLayout
    {
        private const string ANIMATION_NAME = nameof(ExpandableStackLayout);

        private int _animationCount;

        public static readonly BindableProperty ExpandableViewTemplateProperty = BindableProperty.Create(nameof(ExpandableViewTemplate), typeof(DataTemplate), typeof(ExpandableStackLayout));

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(ExpandableStackLayout), false, propertyChanged: async (bindable, oldValue, newValue) => await ((ExpandableStackLayout)bindable).AnimateAsync((bool)newValue));

        public ExpandableStackLayout()
        {
            Spacing = 0;
            IsClippedToBounds = true;
            HeightRequest = 0;
        }

        public DataTemplate ExpandableViewTemplate
        {
            get => (DataTemplate)GetValue(ExpandableViewTemplateProperty);
            set => SetValue(ExpandableViewTemplateProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public ExpandStatusEnum Status { get; private set; } = ExpandStatusEnum.Collapsed;

        public uint ExpandAnimationLength { get; set; } = 250;

        public uint CollapseAnimationLength { get; set; } = 250;

        private async Task AnimateAsync(bool expand)
        {
            int animation = ++_animationCount;

            this.AbortAnimation(ANIMATION_NAME);

            if (expand && Children.Count == 0 && ExpandableViewTemplate?.CreateContent() is Xamarin.Forms.View view)
            {
                Children.Add(view);
            }

            Status = expand ? ExpandStatusEnum.Expanding : ExpandStatusEnum.Collapsing;

            // The open height is what the content asks for at the current width.
            double from = Height > 0 ? Height : 0;
            double to = expand && Children.Count > 0 ? Math.Max(0, Children[0].Measure(Width > 0 ? Width : double.PositiveInfinity, double.PositiveInfinity).Request.Height) : 0;
            var completion = new TaskCompletionSource<bool>();

            this.Animate(ANIMATION_NAME, height => HeightRequest = height, from, to, length: expand ? ExpandAnimationLength : CollapseAnimationLength, easing: Easing.SinInOut, finished: (height, cancelled) => completion.TrySetResult(true));
            await completion.Task;

            // An animation replaced by the opposite one leaves the status to that one. (The
            // finished flag can't tell: it is also set when the platform has animations off.)
            if (animation == _animationCount)
            {
                // Open, the height follows the content again.
                HeightRequest = expand ? -1 : 0;
                Status = expand ? ExpandStatusEnum.Expanded : ExpandStatusEnum.Collapsed;
            }
        }
    }
}
