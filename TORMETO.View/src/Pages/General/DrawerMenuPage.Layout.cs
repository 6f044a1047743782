/*
 * Builds the drawer menu page in code. Colors and styles go into the page Resources, then a
 * three-row grid holds a header with logo and name, the navigation items and an exit-demo footer.
 * Items highlighted by the IsSimulationMode binding get DataTriggers that swap in selected styles,
 * and taps run either a bound command or a page handler.
 */
using System;
using TORMETO.View.Extensions;
using Rg.Plugins.Popup.Services;
using Serilog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.General
{
    public partial class DrawerMenuPage : ContentPage
    {
        #region Методы

        #region Стиль

        /// <summary>
        /// The header image and label take their styles through dynamic resource keys, so replacing
        /// those entries in Resources restyles them.
        /// </summary>
        private void InitializeComponent()
        {
            var headerBackgroundTint = Color.White;
            var itemTint = Color.FromRgb(72, 88, 101);
            var selectedItemTint = Color.FromRgb(51, 62, 72);
            var textHeaderTint = Color.FromRgb(72, 88, 101);
            var textPrimaryTint = Color.White;
            var actionItemTint = Color.FromRgb(10, 153, 213);
            var labelBaseMediumStyle = (Style)Application.Current.Resources["LabelBaseMediumStyle"];

            var gridStyle = new Style(typeof(Grid))
            {
                Setters =
                {
                    CreateSetter(VisualElement.BackgroundColorProperty, itemTint),
                    CreateSetter(Grid.RowSpacingProperty, 0d),
                    CreateSetter(Grid.ColumnSpacingProperty, 0d),
                    CreateSetter(Grid.RowDefinitionsProperty, new RowDefinitionCollection
                    {
                        new RowDefinition { Height = 135 },
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = 84 }
                    })
                }
            };

            var stackLayoutHeaderStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    CreateSetter(StackLayout.OrientationProperty, StackOrientation.Horizontal),
                    CreateSetter(StackLayout.VerticalOptionsProperty, LayoutOptions.FillAndExpand),
                    CreateSetter(VisualElement.BackgroundColorProperty, headerBackgroundTint),
                    CreateSetter(StackLayout.SpacingProperty, 0d),
                    CreateSetter(Xamarin.Forms.Layout.PaddingProperty, Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 0) : new Thickness(0))
                }
            };

            var imageHeaderStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    CreateSetter(Image.VerticalOptionsProperty, LayoutOptions.Center),
                    CreateSetter(VisualElement.WidthRequestProperty, 60d),
                    CreateSetter(VisualElement.HeightRequestProperty, 60d),
                    CreateSetter(Image.MarginProperty, new Thickness(28, 0, 18, 0))
                }
            };

            var imageHeaderSmallStyle = new Style(typeof(Image))
            {
                BasedOn = imageHeaderStyle,
                Setters =
                {
                    CreateSetter(Image.MarginProperty, new Thickness(20, 0, 18, 0))
                }
            };

            var labelHeaderStyle = new Style(typeof(Label))
            {
                BasedOn = labelBaseMediumStyle,
                Setters =
                {
                    CreateSetter(Label.VerticalOptionsProperty, LayoutOptions.Center),
                    CreateSetter(Label.TextColorProperty, textHeaderTint),
                    CreateSetter(Label.FontSizeProperty, 30d)
                }
            };

            var labelHeaderSmallStyle = new Style(typeof(Label))
            {
                BasedOn = labelHeaderStyle,
                Setters =
                {
                    CreateSetter(Label.FontSizeProperty, 22d)
                }
            };

            var stackLayoutNavigationItemContainerStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    CreateSetter(StackLayout.SpacingProperty, 0d),
                    CreateSetter(StackLayout.MarginProperty, new Thickness(0))
                }
            };

            var stackLayoutNavigationItemStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    CreateSetter(StackLayout.OrientationProperty, StackOrientation.Horizontal),
                    CreateSetter(VisualElement.HeightRequestProperty, 80d),
                    CreateSetter(StackLayout.SpacingProperty, 0d)
                }
            };

            var stackLayoutNavigationSelectedItemStyle = new Style(typeof(StackLayout))
            {
                BasedOn = stackLayoutNavigationItemStyle,
                Setters =
                {
                    CreateSetter(VisualElement.BackgroundColorProperty, selectedItemTint)
                }
            };

            var boxViewNavigationItemStyle = new Style(typeof(BoxView))
            {
                Setters =
                {
                    CreateSetter(VisualElement.WidthRequestProperty, 4d),
                    CreateSetter(VisualElement.BackgroundColorProperty, actionItemTint),
                    CreateSetter(VisualElement.IsVisibleProperty, false)
                }
            };

            var boxViewNavigationSelectedItemStyle = new Style(typeof(BoxView))
            {
                BasedOn = boxViewNavigationItemStyle,
                Setters =
                {
                    CreateSetter(VisualElement.IsVisibleProperty, true)
                }
            };

            var imageNavigationItemStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    CreateSetter(Image.VerticalOptionsProperty, LayoutOptions.Center),
                    CreateSetter(VisualElement.WidthRequestProperty, 32d),
                    CreateSetter(VisualElement.HeightRequestProperty, 32d),
                    CreateSetter(Image.MarginProperty, new Thickness(32, 0, 18, 0))
                }
            };

            var imageNavigationSelectedItemStyle = new Style(typeof(Image))
            {
                BasedOn = imageNavigationItemStyle,
                Setters =
                {
                    CreateSetter(Image.MarginProperty, new Thickness(28, 0, 18, 0))
                }
            };

            var labelNavigationItemStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    CreateSetter(Label.VerticalOptionsProperty, LayoutOptions.Center),
                    CreateSetter(Label.TextColorProperty, textPrimaryTint),
                    CreateSetter(Label.FontSizeProperty, 18d)
                }
            };

            var labelDemoFooterStyle = new Style(typeof(Label))
            {
                BasedOn = labelBaseMediumStyle,
                Setters =
                {
                    CreateSetter(Label.HorizontalTextAlignmentProperty, TextAlignment.Center),
                    CreateSetter(Label.VerticalTextAlignmentProperty, TextAlignment.Center),
                    CreateSetter(VisualElement.BackgroundColorProperty, actionItemTint),
                    CreateSetter(Label.TextColorProperty, textPrimaryTint),
                    CreateSetter(Label.FontSizeProperty, 15d)
                }
            };

            Resources = new ResourceDictionary
            {
                { "HeaderBackgroundTint", headerBackgroundTint },
                { "ItemTint", itemTint },
                { "SelectedItemTint", selectedItemTint },
                { "TextHeaderTint", textHeaderTint },
                { "TextPrimaryTint", textPrimaryTint },
                { "ActionItemTint", actionItemTint },
                { "GridStyle", gridStyle },
                { "StackLayoutHeaderStyle", stackLayoutHeaderStyle },
                { IMAGE_HEADER_STYLE, imageHeaderStyle },
                { IMAGE_HEADER_STYLE_SMALL, imageHeaderSmallStyle },
                { LABEL_HEADER_STYLE, labelHeaderStyle },
                { LABEL_HEADER_STYLE_SMALL, labelHeaderSmallStyle },
                { "StackLayoutNavigationItemContainerStyle", stackLayoutNavigationItemContainerStyle },
                { "StackLayoutNavigationItemStyle", stackLayoutNavigationItemStyle },
                { "StackLayoutNavigationSelectedItemStyle", stackLayoutNavigationSelectedItemStyle },
                { "BoxViewNavigationItemStyle", boxViewNavigationItemStyle },
                { "BoxViewNavigationSelectedItemStyle", boxViewNavigationSelectedItemStyle },
                { "ImageNavigationItemStyle", imageNavigationItemStyle },
                { "ImageNavigationSelectedItemStyle", imageNavigationSelectedItemStyle },
                { "LabelNavigationItemStyle", labelNavigationItemStyle },
                { "LabelDemoFooterStyle", labelDemoFooterStyle }
            };

            Title = Localize("application_name");
            Icon = "ic_menu";
            AutomationId = "DrawerMenu";

            var grid = new Grid { Style = gridStyle };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var logoImage = new Image();
            logoImage.SetDynamicResource(VisualElement.StyleProperty, IMAGE_HEADER_STYLE);
            logoImage.AutomationId = "DrawerMenuApplicationLogoImage";
            logoImage.Source = GetThemeImage("ic_logo_splash");

            var nameLabel = new Label();
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, LABEL_HEADER_STYLE);
            nameLabel.AutomationId = "DrawerMenuApplicationNameLabel";
            nameLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span { Text = Localize("application_name_prefix"), FontAttributes = FontAttributes.Italic },
                    new Span { Text = Localize("application_name") }
                }
            };

            var header = new StackLayout { Style = stackLayoutHeaderStyle, Children = { logoImage, nameLabel } };
            Grid.SetRow(header, 0);
            grid.Children.Add(header);

            StackLayout CreateNavigationItem(string name, string icon, string textKey, bool? selectedInSimulationMode)
            {
                var item = new StackLayout { Style = stackLayoutNavigationItemStyle, AutomationId = $"DrawerMenu{name}Container" };
                var image = new Image { Style = imageNavigationItemStyle, AutomationId = $"DrawerMenu{name}Image", Source = GetThemeImage(icon) };

                if (selectedInSimulationMode is bool simulationMode)
                {
                    item.Triggers.Add(CreateSimulationModeTrigger(typeof(StackLayout), simulationMode, stackLayoutNavigationSelectedItemStyle));

                    var marker = new BoxView { Style = boxViewNavigationItemStyle, AutomationId = $"DrawerMenu{name}BoxView" };
                    marker.Triggers.Add(CreateSimulationModeTrigger(typeof(BoxView), simulationMode, boxViewNavigationSelectedItemStyle));
                    item.Children.Add(marker);

                    image.Triggers.Add(CreateSimulationModeTrigger(typeof(Image), simulationMode, imageNavigationSelectedItemStyle));
                }

                item.Children.Add(image);
                item.Children.Add(new Label { Style = labelNavigationItemStyle, AutomationId = $"DrawerMenu{name}Label", Text = Localize(textKey) });
                return item;
            }

            var deviceListItem = CreateNavigationItem("DeviceList", "ic_accesspoints", "drawer_menu_device_list_label", false);
            deviceListItem.GestureRecognizers.Add(CreateCommandTap("NavigateToAccessPointListCommand"));

            var demoItem = CreateNavigationItem("Demo", "ic_simulation", "drawer_menu_demo_label", true);
            demoItem.GestureRecognizers.Add(CreateCommandTap("NavigateToSimulationAccessPointListCommand"));

            var preferenceItem = CreateNavigationItem("Preference", "ic_comfort", "drawer_menu_preferences_label", null);
            preferenceItem.GestureRecognizers.Add(CreateHandlerTap(PreferenceStackLayoutGestureRecognizer_Tapped));

            var settingsItem = CreateNavigationItem("Settings", "ic_settings", "drawer_menu_settings_label", null);
            settingsItem.GestureRecognizers.Add(CreateHandlerTap(SettingsStackLayoutGestureRecognizer_Tapped));

            var aboutItem = CreateNavigationItem("About", "ic_about", "drawer_menu_about_label", null);
            aboutItem.GestureRecognizers.Add(CreateHandlerTap(AboutStackLayoutGestureRecognizer_Tapped));

            var navigation = new StackLayout
            {
                Style = stackLayoutNavigationItemContainerStyle,
                Children = { deviceListItem, demoItem, preferenceItem, settingsItem, aboutItem }
            };
            Grid.SetRow(navigation, 1);
            grid.Children.Add(navigation);

            var exitDemoLabel = new Label { Style = labelDemoFooterStyle, AutomationId = "DrawerMenuExitDemoLabel" };
            exitDemoLabel.SetBinding(VisualElement.IsVisibleProperty, "IsSimulationMode");
            exitDemoLabel.Text = Localize("drawer_menu_exit_demo_label");
            exitDemoLabel.GestureRecognizers.Add(CreateCommandTap("NavigateToAccessPointListCommand"));
            Grid.SetRow(exitDemoLabel, 2);
            grid.Children.Add(exitDemoLabel);

            Content = grid;
        }

        private static Setter CreateSetter(BindableProperty property, object value)
        {
            return new Setter { Property = property, Value = value };
        }

        /// <summary>
        /// With value false, for example, the element takes selectedStyle whenever IsSimulationMode
        /// is false.
        /// </summary>
        private static DataTrigger CreateSimulationModeTrigger(Type targetType, bool value, Style selectedStyle)
        {
            var trigger = new DataTrigger(targetType) { Binding = new Binding("IsSimulationMode"), Value = value };
            trigger.Setters.Add(CreateSetter(VisualElement.StyleProperty, selectedStyle));
            return trigger;
        }

        private static TapGestureRecognizer CreateCommandTap(string commandPath)
        {
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static TapGestureRecognizer CreateHandlerTap(EventHandler handler)
        {
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.Tapped += handler;
            return tap;
        }

        private static string Localize(string key)
        {
            return (string)((IMarkupExtension)new LocalizeExtension { Text = key }).ProvideValue(null);
        }

        private static ImageSource GetThemeImage(string source)
        {
            return (string)((IMarkupExtension)new ImageThemeExtension { Source = source }).ProvideValue(null);
        }

        #endregion

        #endregion
    }
}
