/*
 * Builds a lights control section entirely in code, with no XAML. InitializeComponent first
 * registers converters and styles in the view's own resources, then lays out a three-row grid: a
 * live-intensity preview label, off/on images that run toggle commands when tapped, an auto-mode
 * button, a detail button, and either a step slider or raise/lower buttons sharing row 1, column
 * 1. Which of those two shows depends on the IsInSliderMode and IsInRaiseLowerMode bindings. Every
 * binding names a path or command on whatever BindingContext the section receives.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using TORMETO.Shared.Enums;
using TORMETO.View.Converters;
using TORMETO.View.Controls.Sliders;
using TORMETO.View.Controls.Touchables;
using TORMETO.View.Extensions;
using FormsView = Xamarin.Forms.View;

namespace TORMETO.View.Pages.Devices.Sections.Lights
{
    public partial class DeviceGlobalLightsView : BaseSectionView
    {
        /// <summary>
        /// Assigned only inside InitializeComponent, after the slider is registered under the same
        /// name, so it is null until that method runs.
        /// </summary>
        private StepSlider Slider;

        /// <summary>
        /// Builds the section in code. The slider is registered in a new name scope before anything
        /// else so lookups by "Slider" resolve; resources are added before the controls that read
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            var slider = new StepSlider { StyleId = "Slider" };
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("Slider", slider);
            Slider = slider;

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("GlobalLightsIntensityConverter", new GlobalLightsIntensityConverter());
            resources.Add("GlobalLightsOnOffImageConverter", new GlobalLightsOnOffImageConverter());

            var lightsGridStyle = new Style(typeof(Grid));
            lightsGridStyle.Setters.Add(CreateSetter(FormsView.VerticalOptionsProperty, LayoutOptions.Center));
            lightsGridStyle.Setters.Add(CreateSetter(Grid.RowSpacingProperty, 0d));
            lightsGridStyle.Setters.Add(CreateSetter(Grid.ColumnSpacingProperty, 0d));
            lightsGridStyle.Setters.Add(CreateSetter(FormsView.MarginProperty, new Thickness(0d)));
            lightsGridStyle.Setters.Add(CreateSetter(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0d)));
            resources.Add("LightsGridStyle", lightsGridStyle);

            var imageStyle = new Style(typeof(Image));
            imageStyle.Setters.Add(CreateSetter(FormsView.HorizontalOptionsProperty, LayoutOptions.Center));
            imageStyle.Setters.Add(CreateSetter(FormsView.VerticalOptionsProperty, LayoutOptions.Center));
            resources.Add("ImageStyle", imageStyle);

            resources.Add(IMAGE_STYLE, CreateSizedImageStyle(imageStyle, "SectionCentralHeight"));
            resources.Add(IMAGE_STYLE_SMALL, CreateSizedImageStyle(imageStyle, "SectionCentralHeightSmall"));
            resources.Add(IMAGE_STYLE_LARGE, CreateSizedImageStyle(imageStyle, "SectionCentralHeightLarge"));

            var sliderStyle = new Style(typeof(StepSlider));
            sliderStyle.Setters.Add(CreateSetter(FormsView.HorizontalOptionsProperty, LayoutOptions.Center));
            sliderStyle.Setters.Add(CreateSetter(FormsView.VerticalOptionsProperty, LayoutOptions.Center));
            sliderStyle.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, FindStaticResource("SectionCentralHeight")));
            sliderStyle.Setters.Add(CreateSetter(FormsView.MarginProperty, new Thickness(0d, 0d, 0d, 15d)));
            sliderStyle.Setters.Add(CreateSetter(StepSlider.BarColorProperty, new DynamicResource("SliderEnabledTint")));
            sliderStyle.Setters.Add(CreateSetter(StepSlider.KnobColorProperty, new DynamicResource("SliderEnabledTint")));
            sliderStyle.Setters.Add(CreateSetter(StepSlider.KnobBorderColorProperty, new DynamicResource("BackgroundTint")));
            sliderStyle.Setters.Add(CreateSetter(StepSlider.AlternateBarColorProperty, new DynamicResource("SliderDisabledTint")));
            sliderStyle.Setters.Add(CreateSetter(StepSlider.AlternateKnobColorProperty, new DynamicResource("SliderDisabledTint")));
            sliderStyle.Setters.Add(CreateSetter(StepSlider.AlternateKnobBorderColorProperty, new DynamicResource("SliderDisabledTint")));
            sliderStyle.Setters.Add(CreateSetter(StepSlider.KnobRadiusProperty, FindStaticResource("ManualModeSliderKnobRadius")));
            sliderStyle.Setters.Add(CreateSetter(StepSlider.AlternateKnobRadiusProperty, FindStaticResource("AutoModeSliderKnobRadius")));
            resources.Add(SLIDER_STYLE, sliderStyle);

            var sliderStyleSmall = new Style(typeof(StepSlider)) { BasedOn = sliderStyle };
            sliderStyleSmall.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, FindStaticResource("SectionCentralHeightSmall")));
            resources.Add(SLIDER_STYLE_SMALL, sliderStyleSmall);

            var sliderStyleLarge = new Style(typeof(StepSlider)) { BasedOn = sliderStyle };
            sliderStyleLarge.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, FindStaticResource("SectionCentralHeightLarge")));
            resources.Add(SLIDER_STYLE_LARGE, sliderStyleLarge);

            var detailImageStyle = new Style(typeof(TouchButtonImage)) { BasedOn = imageStyle };
            detailImageStyle.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, 40d));
            detailImageStyle.Setters.Add(CreateSetter(BaseButtonImage.TouchedAlphaProperty, 0.7f));
            resources.Add("GlobalLightGroupDetailImageStyle", detailImageStyle);

            var autoImageStyle = new Style(typeof(TouchButtonImage)) { BasedOn = imageStyle };
            autoImageStyle.Setters.Add(CreateSetter(VisualElement.WidthRequestProperty, 40d));
            autoImageStyle.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, 40d));
            autoImageStyle.Setters.Add(CreateSetter(BaseButtonImage.TouchedAlphaProperty, 0.7f));
            resources.Add("GlobalLightAutoImageStyle", autoImageStyle);

            var raiseLowerImageStyle = new Style(typeof(TouchButtonImage));
            raiseLowerImageStyle.Setters.Add(CreateSetter(FormsView.HorizontalOptionsProperty, LayoutOptions.Center));
            raiseLowerImageStyle.Setters.Add(CreateSetter(FormsView.VerticalOptionsProperty, LayoutOptions.Center));
            raiseLowerImageStyle.Setters.Add(CreateSetter(VisualElement.WidthRequestProperty, 60d));
            raiseLowerImageStyle.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, 60d));
            raiseLowerImageStyle.Setters.Add(CreateSetter(BaseButtonImage.TouchedAlphaProperty, 0.7f));
            resources.Add("GlobalRaiseLowerImageStyle", raiseLowerImageStyle);

            SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundTint");

            var grid = new Grid { Style = lightsGridStyle };
            grid.RowDefinitions.Add(new RowDefinition { Height = 48 });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = 48 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 60 });

            var previewLabel = new Label { HorizontalOptions = LayoutOptions.Center, AutomationId = "LightsSliderPreview" };
            Grid.SetColumnSpan(previewLabel, 2);
            previewLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelBaseRegularStyle");
            previewLabel.SetBinding(Label.TextProperty, new Binding("LiveIntensity", converter: (IValueConverter)FindStaticResource("DoubleToPercentageStringConverter")));
            previewLabel.SetBinding(VisualElement.IsVisibleProperty, "Changing");
            grid.Children.Add(previewLabel);

            var onOffImageConverter = (IValueConverter)resources["GlobalLightsOnOffImageConverter"];

            var lightsOffImage = new Image { AutomationId = "GlobalLightsOffImage" };
            Grid.SetRow(lightsOffImage, 1);
            Grid.SetColumnSpan(lightsOffImage, 2);
            lightsOffImage.SetDynamicResource(VisualElement.StyleProperty, IMAGE_STYLE);
            lightsOffImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("LiveIntensity", converter: onOffImageConverter, converterParameter: false));
            lightsOffImage.Source = CreateThemedImageSource("ic_device_lights_off_large");
            var lightsOnTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            lightsOnTap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleLightsOnCommand");
            lightsOffImage.GestureRecognizers.Add(lightsOnTap);
            grid.Children.Add(lightsOffImage);

            var lightsOnImage = new Image { AutomationId = "GlobalLightsOnImage" };
            Grid.SetRow(lightsOnImage, 1);
            Grid.SetColumnSpan(lightsOnImage, 2);
            lightsOnImage.SetDynamicResource(VisualElement.StyleProperty, IMAGE_STYLE);
            lightsOnImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("LiveIntensity", converter: onOffImageConverter, converterParameter: true));
            lightsOnImage.SetBinding(VisualElement.BackgroundColorProperty, new Binding("LiveIntensity", converter: (IValueConverter)resources["GlobalLightsIntensityConverter"]));
            lightsOnImage.Source = CreateThemedImageSource("ic_device_lights_on_large");
            var lightsOffTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            lightsOffTap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleLightsOffCommand");
            lightsOnImage.GestureRecognizers.Add(lightsOffTap);
            grid.Children.Add(lightsOnImage);

            var raiseLowerContainer = new StackLayout();
            raiseLowerContainer.SetBinding(VisualElement.IsVisibleProperty, "IsInRaiseLowerMode");
            Grid.SetRow(raiseLowerContainer, 1);
            Grid.SetColumn(raiseLowerContainer, 1);
            raiseLowerContainer.Style = (Style)FindStaticResource("GroupCellVerticalRaiseLowerContainer");
            raiseLowerContainer.Children.Add(CreateRaiseLowerButton("GlobalLightsRaiseButton", true, "ic_raise_button", raiseLowerImageStyle));
            raiseLowerContainer.Children.Add(CreateRaiseLowerButton("GlobalLightsLowerButton", false, "ic_lower_button", raiseLowerImageStyle));
            grid.Children.Add(raiseLowerContainer);

            Grid.SetRow(slider, 1);
            Grid.SetColumn(slider, 1);
            slider.SetDynamicResource(VisualElement.StyleProperty, SLIDER_STYLE);
            slider.AutomationId = "LightSlider";
            slider.SetBinding(StepSlider.AlternateProperty, new Binding("Auto", converter: (IValueConverter)FindStaticResource("AutoModeToBoolConverter"), converterParameter: AutoModeEnum.Auto));
            slider.SetBinding(StepSlider.ValueProperty, "Intensity");
            slider.SetBinding(VisualElement.IsVisibleProperty, "IsInSliderMode");
            slider.SetBinding(StepSlider.StartSlideCommandProperty, "ChangingCommand");
            slider.SetBinding(StepSlider.SlidingCommandProperty, "IntensityChangingCommand");
            slider.SetBinding(StepSlider.SlidedCommandProperty, "IntensityChangedCommand");
            grid.Children.Add(slider);

            var autoImage = new TouchButtonImage { Style = autoImageStyle, AutomationId = "LightsAutoImage" };
            Grid.SetRow(autoImage, 2);
            Grid.SetColumn(autoImage, 1);
            autoImage.SetBinding(Image.SourceProperty, new Binding("Auto", converter: (IValueConverter)FindStaticResource("AutoModeToImageConverter")));
            autoImage.SetBinding(BaseButtonImage.TouchedCommandProperty, "ToggleAutoCommand");
            autoImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Auto", converter: (IValueConverter)FindStaticResource("AutoModeToInvertedBoolConverter"), converterParameter: AutoModeEnum.Off));
            grid.Children.Add(autoImage);

            var autoFullLabel = new Label { AutomationId = "LightsAutoFullImage" };
            Grid.SetRow(autoFullLabel, 2);
            Grid.SetColumn(autoFullLabel, 1);
            autoFullLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Auto", converter: (IValueConverter)FindStaticResource("AutoModeToBoolConverter"), converterParameter: AutoModeEnum.Auto));
            grid.Children.Add(autoFullLabel);

            var detailButton = new TouchButtonImage { Style = detailImageStyle, AutomationId = "LightsDetailButton" };
            Grid.SetRow(detailButton, 2);
            Grid.SetColumnSpan(detailButton, 2);
            detailButton.Source = CreateThemedImageSource("ic_device_lights_detail_button");
            detailButton.Touched += GlobalLightGroupDetailImage_Tapped;
            grid.Children.Add(detailButton);

            SetValue(ContentView.ContentProperty, grid);
        }

        /// <summary>
        /// Width and height both read one size key, which makes the image square. For example,
        /// IMAGE_STYLE uses "SectionCentralHeight" for both. The 15-unit bottom margin matches the
        /// slider styles. The size is read once at build time.
        /// </summary>
        private Style CreateSizedImageStyle(Style basedOn, string sizeKey)
        {
            var style = new Style(typeof(Image)) { BasedOn = basedOn };
            style.Setters.Add(CreateSetter(VisualElement.WidthRequestProperty, FindStaticResource(sizeKey)));
            style.Setters.Add(CreateSetter(VisualElement.HeightRequestProperty, FindStaticResource(sizeKey)));
            style.Setters.Add(CreateSetter(FormsView.MarginProperty, new Thickness(0d, 0d, 0d, 15d)));
            return style;
        }

        /// <summary>
        /// Wraps a themed image in a frame whose touch runs RaiseOrLowerCommand from the binding
        /// context.
        /// </summary>
        private TouchButtonFrame CreateRaiseLowerButton(string automationId, bool raise, string imageSource, Style imageStyle)
        {
            var button = new TouchButtonFrame
            {
                Style = (Style)FindStaticResource("RoundButtonPressedBackgroundStyle"),
                AutomationId = automationId
            };
            button.SetBinding(BaseButtonFrame.TouchedCommandProperty, "RaiseOrLowerCommand");
            // True means raise and false means lower; both buttons share one command and differ
            // only by this parameter.
            button.SetValue(BaseButtonFrame.TouchedCommandParameterProperty, raise);

            var image = new Image { Style = imageStyle };
            image.Source = CreateThemedImageSource(imageSource);
            button.SetValue(ContentView.ContentProperty, image);
            return button;
        }

        private static Setter CreateSetter(BindableProperty property, object value)
        {
            return new Setter { Property = property, Value = value };
        }

        /// <summary>
        /// Looks in this view's resources first, then the application's. Throws
        /// KeyNotFoundException when neither has the key, so a missing style or converter fails
        /// during construction.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // A key found locally takes precedence over an application resource with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        /// <summary>
        /// The string the extension returns becomes an ImageSource through ImageSource's implicit
        /// conversion from string.
        /// </summary>
        private static ImageSource CreateThemedImageSource(string source)
        {
            var extension = new ImageThemeExtension { Source = source };
            // ProvideValue gets a null service provider, so the extension must not depend on one.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
