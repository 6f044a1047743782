/*
 * Builds this filter view in code: styles first, then a favourites toggle, a max-devices slider
 * and four signal-strength frames bound to the context.
 */
using System.Reflection;
using TORMETO.View.Controls;
using TORMETO.View.Controls.Sliders;
using TORMETO.View.Converters;
using TORMETO.View.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DynamicResource = Xamarin.Forms.Internals.DynamicResource;

namespace TORMETO.View.Pages.Devices.Cells
{
    public partial class AccessPointListFilterView : Xamarin.Forms.ContentView
    {
        /// <summary>
        /// A signal frame highlights when MinRssi equals its threshold; tapping the 3+ frame sends
        /// -70.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);

            object ProvideMarkupValue(IMarkupExtension extension, object target, object targetProperty)
            {
                var serviceProvider = new Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                var valueTargetProvider = new Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { target, this }, targetProperty, nameScope);
                serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
                serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
                return extension.ProvideValue(serviceProvider);
            }

            var resources = new ResourceDictionary();
            Resources = resources;

            resources.Add("FilterMaxDeviceToStringConverter", new FilterMaxDeviceToStringConverter());
            resources.Add("IntGreaterEqualThanConverter", new IntGreaterEqualThanConverter());

            var boolToImageConverter = new BoolToImageConverter();
            boolToImageConverter.FalseImage = (string)ProvideMarkupValue(
                new ImageThemeExtension { Source = "ic_favorite_unselected" },
                boolToImageConverter,
                typeof(BoolToImageConverter).GetRuntimeProperty("FalseImage"));
            boolToImageConverter.TrueImage = (string)ProvideMarkupValue(
                new ImageThemeExtension { Source = "ic_favorite_selected" },
                boolToImageConverter,
                typeof(BoolToImageConverter).GetRuntimeProperty("TrueImage"));
            resources.Add("BoolToImageConverter", boolToImageConverter);

            var filterDetailStackLayout = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.SpacingProperty, Value = 0d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("BackgroundTint") }
                }
            };
            resources.Add("FilterDetailStackLayout", filterDetailStackLayout);

            var filterDetailRowStackLayout = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(10d, 0d, 10d, 0d) },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d, 18d, 0d, 0d) },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("BackgroundTint") }
                }
            };
            resources.Add("FilterDetailRowStackLayout", filterDetailRowStackLayout);

            var filterDetailHorizontalRowStackLayout = new Style(typeof(StackLayout))
            {
                BasedOn = filterDetailRowStackLayout,
                Setters =
                {
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal }
                }
            };
            resources.Add("FilterDetailHorizontalRowStackLayout", filterDetailHorizontalRowStackLayout);

            var filterDetailRowInnerStackLayout = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 10d }
                }
            };
            resources.Add("FilterDetailRowInnerStackLayout", filterDetailRowInnerStackLayout);

            var filterDetailSmallImageStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 24d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 24d }
                }
            };
            resources.Add("FilterDetailSmallImageStyle", filterDetailSmallImageStyle);

            var filterDetailLargeImageStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 32d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 32d }
                }
            };
            resources.Add("FilterDetailLargeImageStyle", filterDetailLargeImageStyle);

            var filterDetailLargeCenteredFrameStyle = new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 48d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 52d },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(4d) },
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 8f },
                    new Setter { Property = Frame.HasShadowProperty, Value = false },
                    new Setter { Property = Frame.BorderColorProperty, Value = new DynamicResource("BorderTint") },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("BackgroundTint") }
                }
            };
            resources.Add("FilterDetailLargeCenteredFrameStyle", filterDetailLargeCenteredFrameStyle);

            var filterDetailLargeCenteredStackLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 0d }
                }
            };
            resources.Add("FilterDetailLargeCenteredStackLayoutStyle", filterDetailLargeCenteredStackLayoutStyle);

            var filterDetailSliderStyle = new Style(typeof(StepSlider))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = StepSlider.OrientationProperty, Value = OrientationEnum.Horizontal },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d, 32d, 0d, 0d) },
                    new Setter { Property = StepSlider.BarColorProperty, Value = new DynamicResource("SliderEnabledTint") },
                    new Setter { Property = StepSlider.KnobColorProperty, Value = new DynamicResource("SliderEnabledTint") },
                    new Setter { Property = StepSlider.KnobBorderColorProperty, Value = new DynamicResource("BackgroundTint") },
                    new Setter { Property = StepSlider.KnobRadiusProperty, Value = Application.Current.Resources["ManualModeSliderKnobRadius"] }
                }
            };
            resources.Add("FilterDetailSliderStyle", filterDetailSliderStyle);

            var filterDetailHeaderLabelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)Application.Current.Resources["LabelBaseMediumStyle"],
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = 15d }
                }
            };
            resources.Add("FilterDetailHeaderLabelStyle", filterDetailHeaderLabelStyle);

            var filterDetailExplanationLabelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)Application.Current.Resources["LabelBaseRegularStyle"],
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("TextSecondaryTint") },
                    new Setter { Property = Label.FontSizeProperty, Value = 13d }
                }
            };
            resources.Add("FilterDetailExplanationLabelStyle", filterDetailExplanationLabelStyle);

            var filterDetailValueLabelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)Application.Current.Resources["LabelBaseRegularStyle"],
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = 15d }
                }
            };
            resources.Add("FilterDetailValueLabelStyle", filterDetailValueLabelStyle);

            var filterDetailLargeCenteredFrameLabelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)Application.Current.Resources["LabelBaseLightStyle"],
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = 13d }
                }
            };
            resources.Add("FilterDetailLargeCenteredFrameLabelStyle", filterDetailLargeCenteredFrameLabelStyle);

            var rootLayout = new StackLayout { Style = filterDetailStackLayout };

            // Favourites only row
            var favoriteRow = new StackLayout { Style = filterDetailHorizontalRowStackLayout };
            var favoriteTapGestureRecognizer = new TapGestureRecognizer();
            favoriteTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "FavoriteFilterToggledCommand");
            favoriteRow.GestureRecognizers.Add(favoriteTapGestureRecognizer);

            var favoriteTextLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };

            var favoriteHeaderLabel = new Label
            {
                Style = filterDetailHeaderLabelStyle,
                AutomationId = "FavoriteFilterHeader"
            };
            favoriteHeaderLabel.Text = (string)ProvideMarkupValue(
                new LocalizeExtension { Text = "accesspoint_list_filter_favoritesonly_label" },
                favoriteHeaderLabel,
                Label.TextProperty);
            favoriteTextLayout.Children.Add(favoriteHeaderLabel);

            var favoriteExplanationLabel = new Label
            {
                Style = filterDetailExplanationLabelStyle,
                AutomationId = "FavoriteFilterExplanation"
            };
            favoriteExplanationLabel.Text = (string)ProvideMarkupValue(
                new LocalizeExtension { Text = "accesspoint_list_filter_favorite_explanation_string" },
                favoriteExplanationLabel,
                Label.TextProperty);
            favoriteTextLayout.Children.Add(favoriteExplanationLabel);

            favoriteRow.Children.Add(favoriteTextLayout);

            var favoriteImage = new Image
            {
                Style = filterDetailLargeImageStyle,
                AutomationId = "FavoriteFilterImage"
            };
            favoriteImage.SetBinding(Image.SourceProperty, new Binding("FavoritesOnly", converter: boolToImageConverter));
            favoriteRow.Children.Add(favoriteImage);

            rootLayout.Children.Add(favoriteRow);

            // Maximum devices row
            var maxDevicesRow = new StackLayout { Style = filterDetailRowStackLayout };

            var maxDevicesHeaderLabel = new Label
            {
                Style = filterDetailHeaderLabelStyle,
                AutomationId = "MaxDeviceShownFilterHeader"
            };
            maxDevicesHeaderLabel.Text = (string)ProvideMarkupValue(
                new LocalizeExtension { Text = "accesspoint_list_filter_maxdevices_label" },
                maxDevicesHeaderLabel,
                Label.TextProperty);
            maxDevicesRow.Children.Add(maxDevicesHeaderLabel);

            var maxDevicesStepSlider = new StepSlider();
            Grid.SetColumn(maxDevicesStepSlider, 0);
            maxDevicesStepSlider.Style = filterDetailSliderStyle;
            maxDevicesStepSlider.AutomationId = "MaxDeviceShownFilterStepSlider";
            maxDevicesStepSlider.SetBinding(StepSlider.StepItemsProperty, "DeviceValueStringList");
            maxDevicesStepSlider.SetBinding(StepSlider.ValueProperty, "MaxDevicesStep");
            maxDevicesStepSlider.SetBinding(StepSlider.SlidedCommandProperty, "MaxDevicesStepFilterChangedCommand");
            maxDevicesRow.Children.Add(maxDevicesStepSlider);

            rootLayout.Children.Add(maxDevicesRow);

            // Minimum signal strength row
            var minRssiRow = new StackLayout
            {
                Style = filterDetailRowStackLayout,
                Margin = new Thickness(0d, 18d, 0d, 4d)
            };

            var minRssiHeaderLabel = new Label
            {
                Style = filterDetailHeaderLabelStyle,
                AutomationId = "MinRssiShownFilterHeader"
            };
            minRssiHeaderLabel.Text = (string)ProvideMarkupValue(
                new LocalizeExtension { Text = "accesspoint_list_filter_minrssi_label" },
                minRssiHeaderLabel,
                Label.TextProperty);
            minRssiRow.Children.Add(minRssiHeaderLabel);

            var minRssiInnerLayout = new StackLayout { Style = filterDetailRowInnerStackLayout };

            var minRssiFramesLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10d
            };

            Frame CreateMinRssiFrame(int number, int minRssi, string text)
            {
                var frame = new Frame
                {
                    Style = filterDetailLargeCenteredFrameStyle,
                    AutomationId = $"MinRssiShown{number}Frame"
                };

                var selectedTrigger = new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("MinRssi"),
                    Value = minRssi
                };
                selectedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = new DynamicResource("ButtonBlueTint") });
                selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("CellSeparatorTint") });
                frame.Triggers.Add(selectedTrigger);

                var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "MinRssiFilterChangedCommand");
                tapGestureRecognizer.CommandParameter = minRssi;
                frame.GestureRecognizers.Add(tapGestureRecognizer);

                var contentLayout = new StackLayout { Style = filterDetailLargeCenteredStackLayoutStyle };

                var label = new Label
                {
                    Style = filterDetailLargeCenteredFrameLabelStyle,
                    AutomationId = $"MinRssiShown{number}Label",
                    Text = text
                };
                contentLayout.Children.Add(label);

                var image = new Image
                {
                    Style = filterDetailLargeImageStyle,
                    AutomationId = $"MinRssiShown{number}Image"
                };
                image.Source = (string)ProvideMarkupValue(
                    new ImageThemeExtension { Source = $"ic_signal_bars_{number}" },
                    image,
                    Image.SourceProperty);
                contentLayout.Children.Add(image);

                frame.Content = contentLayout;
                return frame;
            }

            minRssiFramesLayout.Children.Add(CreateMinRssiFrame(1, -120, "1+"));
            minRssiFramesLayout.Children.Add(CreateMinRssiFrame(2, -80, "2+"));
            minRssiFramesLayout.Children.Add(CreateMinRssiFrame(3, -70, "3+"));
            minRssiFramesLayout.Children.Add(CreateMinRssiFrame(4, -65, "4"));

            minRssiInnerLayout.Children.Add(minRssiFramesLayout);
            minRssiRow.Children.Add(minRssiInnerLayout);
            rootLayout.Children.Add(minRssiRow);

            Content = rootLayout;
        }
    }
}
