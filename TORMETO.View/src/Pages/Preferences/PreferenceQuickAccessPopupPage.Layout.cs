/*
 * Builds the popup's resources and visual tree in code. Converters, styles and item templates are
 * registered first, because the list's template selector and the child views use them. The page is
 * a five-row grid: header, separator, preference list, separator and close button, with a busy
 * overlay added last so it covers all rows.
 */
using AiForms.Layouts;


using TORMETO.View.Behaviors;
using TORMETO.View.Controls.Touchables;
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Converters;
using TORMETO.View.Extensions;
using TORMETO.View.Templates;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences
{
    public partial class PreferenceQuickAccessPopupPage : PopupPage
    {
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            var activityIndicatorColor = new Color(1d, 1d, 1d, 1d);
            resources.Add("ActivityIndicatorColor", activityIndicatorColor);
            resources.Add("InvertedBoolConverter", new InvertedBoolConverter());
            resources.Add("ItemTappedEventArgsConverter", new ItemTappedEventArgsConverter());
            resources.Add("StringConcatEndConverter", new StringConcatEndConverter());

            var modificationImageConverter = new PreferenceModificationEnumToImageConverter
            {
                LightIntensityImageKey = GetThemeImage("ic_device_strip_menu_lights"),
                TemperatureSetpointImageKey = GetThemeImage("ic_device_strip_menu_temperature"),
                FanSpeedImageKey = GetThemeImage("ic_device_strip_menu_fan"),
                BlindLevelImageKey = GetThemeImage("ic_device_strip_menu_blinds"),
                BlindRotationImageKey = GetThemeImage("ic_device_blinds_rotation_30")
            };
            resources.Add("PreferenceModificationEnumToImageConverter", modificationImageConverter);

            var gridOverlayStyle = new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(30d, 40d, 30d, 40d) },
                    new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
                    new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("OverlayTint") }
                }
            };
            resources.Add("GridOverlayStyle", gridOverlayStyle);

            var stackLayoutOverlayHeaderStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(24d, 0d, 24d, 0d) }
                }
            };
            resources.Add("StackLayoutOverlayHeaderStyle", stackLayoutOverlayHeaderStyle);

            var headerExplanationStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = 18d }
                }
            };
            resources.Add("HeaderExplanationStyle", headerExplanationStyle);

            var boxViewSeparatorHorizontalStyle = new Style(typeof(BoxView))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 2d },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("OverlayCellSeparatorTint") }
                }
            };
            resources.Add("BoxViewSeparatorHorizontalStyle", boxViewSeparatorHorizontalStyle);

            var boxViewOverlayCellSeparatorStyle = new Style(typeof(BoxView))
            {
                BasedOn = GetApplicationStyle("BoxViewCellSeparatorStyle"),
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("OverlayCellSeparatorTint") }
                }
            };
            resources.Add("BoxViewOverlayCellSeparatorStyle", boxViewOverlayCellSeparatorStyle);

            var preferenceItemInfoStackLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(18d, 0d, 18d, 0d) },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 0d }
                }
            };
            resources.Add("PreferenceItemInfoStackLayoutStyle", preferenceItemInfoStackLayoutStyle);

            var preferenceItemNameLabelStyle = new Style(typeof(Label))
            {
                BasedOn = GetApplicationStyle("LabelBaseMediumStyle"),
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d, 10d, 0d, 0d) },
                    new Setter { Property = Label.FontSizeProperty, Value = 18d }
                }
            };
            resources.Add("PreferenceItemNameLabelStyle", preferenceItemNameLabelStyle);

            var activityIndicatorStackLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                }
            };
            resources.Add("PreferenceItemActivityIndicatorStackLayoutStyle", activityIndicatorStackLayoutStyle);

            var activityIndicatorStyle = new Style(typeof(ActivityIndicator))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 36d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d },
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = ActivityIndicator.ColorProperty, Value = activityIndicatorColor },
                    new Setter { Property = ActivityIndicator.IsRunningProperty, Value = true }
                }
            };
            resources.Add("PreferenceItemActivityIndicatorStyle", activityIndicatorStyle);

            var modificationFlexRepeaterStyle = new Style(typeof(RepeatableFlex))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = FlexLayout.DirectionProperty, Value = FlexDirection.Row },
                    new Setter { Property = FlexLayout.WrapProperty, Value = FlexWrap.Wrap },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d, 0d, 0d, 10d) }
                }
            };
            resources.Add("PreferenceItemModificationFlexRepeaterStyle", modificationFlexRepeaterStyle);

            var createFlexRepeaterStyle = new Style(typeof(RepeatableFlex))
            {
                BasedOn = modificationFlexRepeaterStyle,
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(18d, 0d, 0d, 10d) }
                }
            };
            resources.Add("PreferenceItemCreateFlexRepeaterStyle", createFlexRepeaterStyle);

            var modificationStackLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d, 8d, 0d, 0d) }
                }
            };
            resources.Add("PreferenceItemModificationStackLayoutStyle", modificationStackLayoutStyle);

            var modificationImageStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 30d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d }
                }
            };
            resources.Add("PreferenceItemModificationImageStyle", modificationImageStyle);

            var modificationLabelStyle = new Style(typeof(Label))
            {
                BasedOn = GetApplicationStyle("LabelBaseLightStyle"),
                Setters =
                {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 35d },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d, 0d, 10d, 0d) },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = 15d },
                    new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.NoWrap }
                }
            };
            resources.Add("PreferenceItemModificationLabelStyle", modificationLabelStyle);

            var createImageStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 24d },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 24d },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d, 0d, 18d, 0d) }
                }
            };
            resources.Add("PreferenceItemCreateImageStyle", createImageStyle);

            var tapButtonFrameStyle = new Style(typeof(TapButtonFrame))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 0f },
                    new Setter { Property = Frame.HasShadowProperty, Value = false },
                    new Setter { Property = BaseButtonFrame.ColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("ButtonOverlayWhiteTint") },
                    new Setter { Property = BaseButtonFrame.TouchedColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("ButtonOverlayWhiteTouchedTint") }
                }
            };
            resources.Add("TapButtonFrameStyle", tapButtonFrameStyle);

            var labelButtonCloseStyle = new Style(typeof(Label))
            {
                BasedOn = GetApplicationStyle("LabelBaseMediumStyle"),
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = 18d },
                    new Setter { Property = Label.TextColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("ButtonOverlayWhiteTextTint") }
                }
            };
            resources.Add("LabelButtonCloseStyle", labelButtonCloseStyle);

            var cellContainerStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d) },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 0d }
                }
            };
            resources.Add("StackLayoutCellContainerStyle", cellContainerStyle);

            var labelHeaderStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(18d, 24d, 0d, 10d) },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.End },
                    new Setter { Property = Label.FontSizeProperty, Value = 18d }
                }
            };
            resources.Add("LabelHeaderStyle", labelHeaderStyle);

            var headerDataTemplate = CreateListHeaderTemplate();
            resources.Add("HeaderDataTemplate", headerDataTemplate);
            var createItemDataTemplate = new DataTemplate(new CreateItemTemplateLoader { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            resources.Add("CreateItemDataTemplate", createItemDataTemplate);
            var applyItemDataTemplate = CreatePreferenceItemTemplate();
            resources.Add("ApplyItemDataTemplate", applyItemDataTemplate);

            var templateSelector = new PreferenceQuickAccessTemplateSelector
            {
                HeaderTemplate = headerDataTemplate,
                CreateItemTemplate = createItemDataTemplate,
                ApplyItemTemplate = applyItemDataTemplate
            };
            resources.Add("PreferenceQuickAccessTemplateSelector", templateSelector);

            SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundOverlayTint");
            SetValue(PopupPage.CloseWhenBackgroundIsClickedProperty, false);
            AutomationId = "DeviceConnectionPage";

            var animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                DurationIn = 200,
                DurationOut = 50,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };
            SetValue(PopupPage.AnimationProperty, animation);

            var grid = new Grid { Style = gridOverlayStyle };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(72d) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2d) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2d) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(72d) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var headerLayout = new StackLayout { Style = stackLayoutOverlayHeaderStyle };
            Grid.SetRow(headerLayout, 0);
            var headerLabel = new Label
            {
                Style = headerExplanationStyle,
                AutomationId = "DeviceConnectExplanationLabel",
                Text = GetLocalizedText("device_page_preference_apply_overlay_header")
            };
            headerLayout.Children.Add(headerLabel);
            grid.Children.Add(headerLayout);

            var topSeparator = new BoxView { Style = boxViewSeparatorHorizontalStyle };
            Grid.SetRow(topSeparator, 1);
            grid.Children.Add(topSeparator);

            var preferenceList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                AutomationId = "PreferenceList",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(preferenceList, 2);
            preferenceList.SetBinding(VisualElement.IsVisibleProperty, "PreferencesAvailable");
            preferenceList.ItemSelected += PreferenceListView_ItemSelected;
            preferenceList.SetBinding(ListView.ItemsSourceProperty, "Preferences");
            preferenceList.ItemTemplate = templateSelector;
            var itemTappedBehavior = new EventToCommandBehavior();
            itemTappedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SelectedCommand");
            itemTappedBehavior.EventArgsConverter = (IValueConverter)resources["ItemTappedEventArgsConverter"];
            preferenceList.Behaviors.Add(itemTappedBehavior);
            grid.Children.Add(preferenceList);

            var bottomSeparator = new BoxView { Style = boxViewSeparatorHorizontalStyle };
            Grid.SetRow(bottomSeparator, 3);
            grid.Children.Add(bottomSeparator);

            var closeButton = new TapButtonFrame { Style = tapButtonFrameStyle };
            Grid.SetRow(closeButton, 4);
            closeButton.Touched += TouchButtonFrame_Touched;
            var closeLabel = new Label
            {
                Style = labelButtonCloseStyle,
                Text = GetLocalizedText("device_page_preference_apply_overlay_close_button_text"),
                AutomationId = "DeviceConnectConfirmButton"
            };
            closeButton.Content = closeLabel;
            grid.Children.Add(closeButton);

            var busyLayout = new StackLayout { Style = activityIndicatorStackLayoutStyle };
            Grid.SetRowSpan(busyLayout, 5);
            busyLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "InnerBackgroundOverlayTint");
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            var busyIndicator = new ActivityIndicator
            {
                Style = activityIndicatorStyle,
                AutomationId = "PreferenceItemActivityIndicator"
            };
            busyLayout.Children.Add(busyIndicator);
            grid.Children.Add(busyLayout);

            Content = grid;
        }

        private static string GetThemeImage(string source)
        {
            var extension = new ImageThemeExtension { Source = source };
            // The extension gets no service provider and must work without XAML context; its
            // result is cast to string.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static string GetLocalizedText(string text)
        {
            var extension = new LocalizeExtension { Text = text };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static Style GetApplicationStyle(string key)
        {
            // Needs Application.Current to be set; a missing key makes the indexer throw.
            return (Style)Application.Current.Resources[key];
        }
    }
}
