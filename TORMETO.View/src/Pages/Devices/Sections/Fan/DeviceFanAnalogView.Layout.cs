/*
 * Builds the fan section's resources and visual tree in code. It registers converters and small,
 * regular and large variants of the frame, layout, image and slider styles, sized from
 * application-wide height resources. It then assembles a grid holding a speed preview label, a
 * rotating frame with two overlapping fan images, a step slider and an auto-mode button, all bound
 * to binding-context properties by name.
 */
using System;
using TORMETO.Shared.Enums;
using TORMETO.View.Controls;
using TORMETO.View.Controls.Sliders;
using TORMETO.View.Controls.Touchables;
using TORMETO.View.Converters;
using TORMETO.View.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Fan
{
    public partial class DeviceFanAnalogView : BaseSectionView
    {
        /// <summary>
        /// Kept as a field, unlike the other controls here, which stay local.
        /// </summary>
        private StepSlider Slider;

        /// <summary>
        /// Resources are filled before any control is built, because the resources[...] casts below
        /// would throw for keys not yet added. The off and high fan images overlap in one
        /// AbsoluteLayout with opposite LiveSpeedGreaterThanZero bindings, so only one shows at a
        /// time.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            resources.Add("InvertedBoolConverter", new InvertedBoolConverter());
            resources.Add("PercentageToRotationIncrementConverter", new PercentageToDoubleDeltaConverter { Minimum = 1d, Maximum = 5d });
            resources.Add("AutoModeToBoolConverter", new AutoModeToBoolConverter());

            resources.Add("FanGridStyle", new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
                    new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d) },
                    new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0d) }
                }
            });

            var frameBaseStyle = new Style(typeof(AnimatedRotatableFrame))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 0d) },
                    new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0d) },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Frame.HasShadowProperty, Value = false }
                }
            };
            resources.Add("FanImageFrameBaseStyle", frameBaseStyle);
            resources.Add(FRAME_STYLE_SMALL, CreateFrameStyle(frameBaseStyle, "SectionCentralHeightSmall"));
            resources.Add(FRAME_STYLE, CreateFrameStyle(frameBaseStyle, "SectionCentralHeight"));
            resources.Add(FRAME_STYLE_LARGE, CreateFrameStyle(frameBaseStyle, "SectionCentralHeightLarge"));

            resources.Add(ABSLAYOUT_STYLE_SMALL, CreateAbsoluteLayoutStyle("SectionCentralHeightSmall"));
            resources.Add(ABSLAYOUT_STYLE, CreateAbsoluteLayoutStyle("SectionCentralHeight"));
            resources.Add(ABSLAYOUT_STYLE_LARGE, CreateAbsoluteLayoutStyle("SectionCentralHeightLarge"));

            resources.Add(IMAGE_STYLE_SMALL, CreateImageStyle("SectionCentralHeightSmall", new Rectangle(0d, 0d, 150d, 150d)));
            resources.Add(IMAGE_STYLE, CreateImageStyle("SectionCentralHeight", new Rectangle(0d, 0d, 200d, 200d)));
            resources.Add(IMAGE_STYLE_LARGE, CreateImageStyle("SectionCentralHeightLarge", new Rectangle(0d, 0d, 250d, 250d)));

            var sliderStyle = new Style(typeof(StepSlider))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = FindStaticResource("SectionCentralHeight") },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 15d) },
                    new Setter { Property = StepSlider.BarColorProperty, Value = new DynamicResource("SliderEnabledTint") },
                    new Setter { Property = StepSlider.KnobColorProperty, Value = new DynamicResource("SliderEnabledTint") },
                    new Setter { Property = StepSlider.KnobBorderColorProperty, Value = new DynamicResource("BackgroundTint") },
                    new Setter { Property = StepSlider.AlternateBarColorProperty, Value = new DynamicResource("SliderDisabledTint") },
                    new Setter { Property = StepSlider.AlternateKnobColorProperty, Value = new DynamicResource("SliderDisabledTint") },
                    new Setter { Property = StepSlider.AlternateKnobBorderColorProperty, Value = new DynamicResource("SliderDisabledTint") },
                    new Setter { Property = StepSlider.KnobRadiusProperty, Value = FindStaticResource("ManualModeSliderKnobRadius") },
                    new Setter { Property = StepSlider.AlternateKnobRadiusProperty, Value = FindStaticResource("AutoModeSliderKnobRadius") }
                }
            };
            resources.Add(SLIDER_STYLE, sliderStyle);
            resources.Add(SLIDER_STYLE_SMALL, CreateSliderStyle(sliderStyle, "SectionCentralHeightSmall"));
            resources.Add(SLIDER_STYLE_LARGE, CreateSliderStyle(sliderStyle, "SectionCentralHeightLarge"));

            resources.Add("FanAutoImageStyle", new Style(typeof(TouchButtonImage))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d },
                    new Setter { Property = BaseButtonImage.TouchedAlphaProperty, Value = 0.7f },
                    new Setter { Property = VisualElement.IsVisibleProperty, Value = false }
                }
            });

            SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundTint");

            var grid = new Grid
            {
                Style = (Style)resources["FanGridStyle"],
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(48d) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(48d) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(48d) }
                }
            };

            var previewLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "FanSliderPreview"
            };
            Grid.SetColumnSpan(previewLabel, 2);
            previewLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelBaseRegularStyle");
            previewLabel.SetBinding(Label.TextProperty, new Binding("LiveSpeed", converter: (IValueConverter)FindStaticResource("DoubleToPercentageStringConverter")));
            previewLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Changing"));
            grid.Children.Add(previewLabel);

            var rotatableFrame = new AnimatedRotatableFrame { AutomationId = "FanRotatableFrame" };
            Grid.SetRow(rotatableFrame, 1);
            rotatableFrame.SetDynamicResource(VisualElement.StyleProperty, FRAME_STYLE);
            rotatableFrame.SetBinding(AnimatedRotatableFrame.IsAnimatingProperty, new Binding("LiveSpeedGreaterThanZero"));
            rotatableFrame.SetBinding(AnimatedRotatableFrame.RotationIncrementProperty, new Binding("LiveSpeed", converter: (IValueConverter)resources["PercentageToRotationIncrementConverter"]));

            var imageLayout = new AbsoluteLayout();
            imageLayout.SetDynamicResource(VisualElement.StyleProperty, ABSLAYOUT_STYLE);

            var fanOffImage = new Image { AutomationId = "FanOffImage" };
            fanOffImage.SetDynamicResource(VisualElement.StyleProperty, IMAGE_STYLE);
            fanOffImage.Source = ProvideThemedImage(fanOffImage, "ic_device_fan_off");
            fanOffImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("LiveSpeedGreaterThanZero", converter: (IValueConverter)resources["InvertedBoolConverter"]));
            imageLayout.Children.Add(fanOffImage);

            var fanHighImage = new Image { AutomationId = "FanHighImage" };
            fanHighImage.SetDynamicResource(VisualElement.StyleProperty, IMAGE_STYLE);
            fanHighImage.Source = ProvideThemedImage(fanHighImage, "ic_device_fan_high");
            fanHighImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("LiveSpeedGreaterThanZero"));
            imageLayout.Children.Add(fanHighImage);

            rotatableFrame.Content = imageLayout;
            grid.Children.Add(rotatableFrame);

            Slider = new StepSlider { StyleId = "Slider", AutomationId = "FanSlider" };
            Grid.SetRow(Slider, 1);
            Grid.SetColumn(Slider, 1);
            Slider.SetDynamicResource(VisualElement.StyleProperty, SLIDER_STYLE);
            Slider.SetBinding(StepSlider.AlternateProperty, new Binding("Auto", converter: (IValueConverter)resources["AutoModeToBoolConverter"], converterParameter: AutoModeEnum.Auto));
            Slider.SetBinding(StepSlider.ValueProperty, new Binding("Speed"));
            Slider.SetBinding(StepSlider.StartSlideCommandProperty, new Binding("ChangingCommand"));
            Slider.SetBinding(StepSlider.SlidingCommandProperty, new Binding("ChangingFanSpeedCommand"));
            Slider.SetBinding(StepSlider.SlidedCommandProperty, new Binding("ChangeFanSpeedCommand"));
            grid.Children.Add(Slider);

            var autoButton = new TouchButtonImage
            {
                Style = (Style)resources["FanAutoImageStyle"],
                AutomationId = "FanAutoImage"
            };
            Grid.SetRow(autoButton, 2);
            Grid.SetColumn(autoButton, 1);
            autoButton.SetBinding(Image.SourceProperty, new Binding("Auto", converter: (IValueConverter)FindStaticResource("AutoModeToImageConverter")));
            autoButton.SetBinding(BaseButtonImage.TouchedCommandProperty, new Binding("ToggleAutoCommand"));
            autoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Auto", converter: (IValueConverter)FindStaticResource("AutoModeToInvertedBoolConverter"), converterParameter: AutoModeEnum.Disabled));
            grid.Children.Add(autoButton);

            var autoFullLabel = new Label { AutomationId = "FanAutoFullImage" };
            Grid.SetRow(autoFullLabel, 2);
            Grid.SetColumn(autoFullLabel, 1);
            autoFullLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Auto", converter: (IValueConverter)resources["AutoModeToBoolConverter"], converterParameter: AutoModeEnum.Auto));
            grid.Children.Add(autoFullLabel);

            Content = grid;
        }

        private static object FindStaticResource(string key)
        {
            // The dictionary indexer throws KeyNotFoundException when the application resources
            // lack the key.
            return Application.Current.Resources[key];
        }

        private static Style CreateFrameStyle(Style baseStyle, string sizeKey)
        {
            // Width and height come from the same key, so the frame is square; the other setters
            // are inherited through BasedOn.
            return new Style(typeof(AnimatedRotatableFrame))
            {
                BasedOn = baseStyle,
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = FindStaticResource(sizeKey) },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = FindStaticResource(sizeKey) }
                }
            };
        }

        private static Style CreateAbsoluteLayoutStyle(string sizeKey)
        {
            return new Style(typeof(AbsoluteLayout))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = FindStaticResource(sizeKey) },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = FindStaticResource(sizeKey) },
                    new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0d) }
                }
            };
        }

        private static Style CreateImageStyle(string sizeKey, Rectangle bounds)
        {
            // Bounds place the image in the AbsoluteLayout; for example, the small variant sits at
            // the origin at 150 by 150.
            return new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = FindStaticResource(sizeKey) },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = FindStaticResource(sizeKey) },
                    new Setter { Property = AbsoluteLayout.LayoutBoundsProperty, Value = bounds }
                }
            };
        }

        private static Style CreateSliderStyle(Style baseStyle, string heightKey)
        {
            // Only the height differs from the base style.
            return new Style(typeof(StepSlider))
            {
                BasedOn = baseStyle,
                Setters =
                {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = FindStaticResource(heightKey) }
                }
            };
        }

        private static ImageSource ProvideThemedImage(Image target, string source)
        {
            var extension = new ImageThemeExtension { Source = source };
            // The markup extension runs outside XAML, so a ValueTarget supplies the target image
            // and property. The string result becomes an ImageSource through its implicit
            // conversion.
            return (string)((IMarkupExtension)extension).ProvideValue(new ValueTarget(target, Image.SourceProperty));
        }

        private sealed class ValueTarget : IServiceProvider, IProvideValueTarget
        {
            public ValueTarget(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                // Only IProvideValueTarget is served; any other request gets null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
