/*
 * Builds the control tree for a blinds section that only moves blinds up and down, and wires each
 * control to view model properties by name rather than through code-behind. The level is shown in
 * a label and changed either with a step slider or with a pair of raise and lower buttons.
 * IsInRaiseLowerMode decides which of the two is shown. An auto toggle and an image button sit
 * below, and the whole stack becomes the view's Content.
 */
using TORMETO.View.Controls.Sliders;
using TORMETO.View.Controls.Touchables;
using TORMETO.View.Services.Managers;
using TORMETO.ViewModel.Sections.Blinds.Devices.Global;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Blinds
{
    public partial class DeviceGlobalBlindsNoRotationView : BaseSectionView
    {
        private StepSlider Slider { get; set; }

        /// <summary>
        /// The bindings give only property paths, so they resolve against whatever BindingContext
        /// the view inherits, whether it is set before or after this runs.
        /// </summary>
        private void BuildLayout()
        {
            var levelLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            levelLabel.SetBinding(Label.TextProperty, new Binding(nameof(DeviceGlobalBlindsNoRotationSectionViewModel.LiveLevel), BindingMode.TwoWay));

            // Both buttons bind the same RaiseOrLowerCommand. The CommandParameter, true here and
            // false for the lower button, is what tells the command which way to move.
            var raiseButton = new Button { Text = "▲", CommandParameter = true };
            raiseButton.SetBinding(Button.CommandProperty, nameof(DeviceGlobalBlindsNoRotationSectionViewModel.RaiseOrLowerCommand));

            var lowerButton = new Button { Text = "▼", CommandParameter = false };
            lowerButton.SetBinding(Button.CommandProperty, nameof(DeviceGlobalBlindsNoRotationSectionViewModel.RaiseOrLowerCommand));

            var raiseLowerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { raiseButton, lowerButton }
            };
            // The buttons show only in raise/lower mode. The slider's trigger below does the
            // opposite, so just one of the two controls is visible at a time.
            raiseLowerLayout.SetBinding(IsVisibleProperty, nameof(DeviceGlobalBlindsNoRotationSectionViewModel.IsInRaiseLowerMode));

            Slider = new StepSlider { AutomationId = "BlindsLevelControlSlider" };
            // LiveValue shares LiveLevel with the label, so the label follows the slider while it
            // is dragged. Value is bound on its own to Level.
            Slider.SetBinding(StepSlider.LiveValueProperty, new Binding(nameof(DeviceGlobalBlindsNoRotationSectionViewModel.LiveLevel), BindingMode.TwoWay));
            Slider.SetBinding(StepSlider.IsChangingProperty, new Binding(nameof(DeviceGlobalBlindsNoRotationSectionViewModel.Changing), BindingMode.TwoWay));
            Slider.SetBinding(StepSlider.AutoModeProperty, new Binding(nameof(DeviceGlobalBlindsNoRotationSectionViewModel.LevelAuto), BindingMode.TwoWay));
            Slider.SetBinding(StepSlider.ValueProperty, new Binding(nameof(DeviceGlobalBlindsNoRotationSectionViewModel.Level), BindingMode.TwoWay));
            Slider.SetBinding(StepSlider.ChangingCommandProperty, nameof(DeviceGlobalBlindsNoRotationSectionViewModel.ChangingCommand));
            Slider.SetBinding(StepSlider.ChangingLevelCommandProperty, nameof(DeviceGlobalBlindsNoRotationSectionViewModel.ChangingLevelCommand));
            Slider.SetBinding(StepSlider.ChangeLevelCommandProperty, nameof(DeviceGlobalBlindsNoRotationSectionViewModel.ChangeLevelCommand));

            // While IsInRaiseLowerMode is true, the trigger forces IsVisible to false. Once it
            // turns false, the setter is undone and the slider's own visibility returns.
            var hideSliderTrigger = new DataTrigger(typeof(StepSlider))
            {
                Binding = new Binding(nameof(DeviceGlobalBlindsNoRotationSectionViewModel.IsInRaiseLowerMode)),
                Value = true
            };
            hideSliderTrigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = false });
            Slider.Triggers.Add(hideSliderTrigger);

            var autoButton = new Button();
            // The button caption and the label below both read Auto, so they show the same text.
            autoButton.SetBinding(Button.TextProperty, nameof(DeviceGlobalBlindsNoRotationSectionViewModel.Auto));
            autoButton.SetBinding(Button.CommandProperty, nameof(DeviceGlobalBlindsNoRotationSectionViewModel.ToggleAutoCommand));

            var autoLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            autoLabel.SetBinding(Label.TextProperty, nameof(DeviceGlobalBlindsNoRotationSectionViewModel.Auto));

            // The detail button opens the blind groups page, as in the other global blinds views.
            var detailButton = new TouchButtonImage { HeightRequest = 40d, AutomationId = "BlindsDetailButton" };
            detailButton.Source = ImageThemeManager.Instance.GetThemeImageFromResourceKey("ic_device_lights_detail_button");
            detailButton.Touched += GlobalBlindGroupDetailImage_Tapped;

            // A StackLayout is vertical by default, so the controls are stacked top to bottom in
            // this order.
            Content = new StackLayout
            {
                Children = { levelLabel, raiseLowerLayout, Slider, autoButton, autoLabel, detailButton }
            };
        }
    }
}
