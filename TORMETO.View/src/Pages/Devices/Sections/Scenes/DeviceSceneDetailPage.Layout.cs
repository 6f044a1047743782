/*
 * Builds the scene detail page in code by registering converters, styles and item templates in the
 * page resources, then creating a bound title view, header row and item list that use them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using AiForms.Layouts;
using TORMETO.View.Converters;
using TORMETO.View.Extensions;
using TORMETO.View.Templates;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
    public partial class DeviceSceneDetailPage : TORMETODataBindedContentPage
    {
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            resources.Add("DrawingColorToFormsColorConverter", new DrawingColorToFormsColorConverter());
            var signalBarConverter = new RSSIToSignalBarSmallImageConverter();
            resources.Add("RSSIToSignalBarSmallImageConverter", signalBarConverter);
            resources.Add("TemperatureValueWithUnitConverter", new TemperatureValueWithUnitConverter());
            resources.Add("StringConcatEndConverter", new StringConcatEndConverter());

            var scrollViewMainStyle = new Style(typeof(ScrollView));
            scrollViewMainStyle.Setters.Add(new Setter { Property = ScrollView.OrientationProperty, Value = ScrollOrientation.Vertical });
            resources.Add("ScrollViewMainStyle", scrollViewMainStyle);

            var stackLayoutMainStyle = new Style(typeof(StackLayout));
            stackLayoutMainStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0, 0, 0, 24) });
            resources.Add("StackLayoutMainStyle", stackLayoutMainStyle);

            var repeatableFlexStyle = new Style(typeof(RepeatableFlex));
            repeatableFlexStyle.Setters.Add(new Setter { Property = FlexLayout.DirectionProperty, Value = FlexDirection.Column });
            resources.Add("RepeatableFlexStyle", repeatableFlexStyle);

            var flexLayoutItemStyle = new Style(typeof(FlexLayout));
            flexLayoutItemStyle.Setters.Add(new Setter { Property = FlexLayout.AlignItemsProperty, Value = FlexAlignItems.Center });
            flexLayoutItemStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d });
            resources.Add("FlexLayoutItemStyle", flexLayoutItemStyle);

            var flexLayoutDetailHeaderStyle = new Style(typeof(FlexLayout)) { BasedOn = flexLayoutItemStyle };
            flexLayoutDetailHeaderStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 64d });
            resources.Add("FlexLayoutDetailHeaderStyle", flexLayoutDetailHeaderStyle);

            var flexLayoutHeaderStyle = new Style(typeof(FlexLayout)) { BasedOn = flexLayoutItemStyle };
            flexLayoutHeaderStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 72d });
            resources.Add("FlexLayoutHeaderStyle", flexLayoutHeaderStyle);

            var boxViewMarginStyle = new Style(typeof(BoxView));
            boxViewMarginStyle.Setters.Add(new Setter { Property = FlexLayout.BasisProperty, Value = new FlexBasis(24) });
            boxViewMarginStyle.Setters.Add(new Setter { Property = FlexLayout.ShrinkProperty, Value = 0f });
            resources.Add("BoxViewMarginStyle", boxViewMarginStyle);

            var boxViewImagePlaceholderStyle = new Style(typeof(BoxView));
            boxViewImagePlaceholderStyle.Setters.Add(new Setter { Property = FlexLayout.BasisProperty, Value = new FlexBasis(64) });
            boxViewImagePlaceholderStyle.Setters.Add(new Setter { Property = FlexLayout.ShrinkProperty, Value = 0f });
            resources.Add("BoxViewImagePlaceholderStyle", boxViewImagePlaceholderStyle);

            var boxViewPaddingStyle = new Style(typeof(BoxView));
            boxViewPaddingStyle.Setters.Add(new Setter { Property = FlexLayout.GrowProperty, Value = 1f });
            resources.Add("BoxViewPaddingStyle", boxViewPaddingStyle);

            var stackLayoutCompositeElementStyle = new Style(typeof(StackLayout));
            stackLayoutCompositeElementStyle.Setters.Add(new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal });
            stackLayoutCompositeElementStyle.Setters.Add(new Setter { Property = FlexLayout.ShrinkProperty, Value = 1.75f });
            resources.Add("StackLayoutCompositeElementStyle", stackLayoutCompositeElementStyle);

            var stackLayoutCompositeHeaderElementStyle = new Style(typeof(StackLayout)) { BasedOn = stackLayoutCompositeElementStyle };
            stackLayoutCompositeHeaderElementStyle.Setters.Add(new Setter { Property = StackLayout.SpacingProperty, Value = 16d });
            resources.Add("StackLayoutCompositeHeaderElementStyle", stackLayoutCompositeHeaderElementStyle);

            var labelItemStyle = new Style(typeof(Label)) { BasedOn = FindStyle("LabelBaseLightStyle") };
            labelItemStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation });
            labelItemStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelItemStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) });
            resources.Add("LabelItemStyle", labelItemStyle);

            var labelHeaderStyle = new Style(typeof(Label)) { BasedOn = FindStyle("LabelBaseMediumStyle") };
            labelHeaderStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelHeaderStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("TextHeaderTint") });
            resources.Add("LabelHeaderStyle", labelHeaderStyle);

            var labelSummaryHeaderStyle = new Style(typeof(Label)) { BasedOn = labelHeaderStyle };
            labelSummaryHeaderStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Label)) });
            resources.Add("LabelSummaryHeaderStyle", labelSummaryHeaderStyle);

            var imageBlindRotationStyle = new Style(typeof(Image));
            imageBlindRotationStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 28d });
            imageBlindRotationStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 28d });
            resources.Add("ImageBlindRotationStyle", imageBlindRotationStyle);

            var imageDetailHeaderStyle = new Style(typeof(Image));
            imageDetailHeaderStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 48d });
            imageDetailHeaderStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 48d });
            resources.Add("ImageDetailHeaderStyle", imageDetailHeaderStyle);

            var imageHeaderStyle = new Style(typeof(Image));
            imageHeaderStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 32d });
            imageHeaderStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 32d });
            resources.Add("ImageHeaderStyle", imageHeaderStyle);

            var buttonLightColorStyle = new Style(typeof(Button));
            buttonLightColorStyle.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            buttonLightColorStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 28d });
            buttonLightColorStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 28d });
            buttonLightColorStyle.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 14 });
            buttonLightColorStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
            resources.Add("ButtonLightColorStyle", buttonLightColorStyle);

            var boxViewSeparatorHorizontalStyle = new Style(typeof(BoxView));
            boxViewSeparatorHorizontalStyle.Setters.Add(new Setter { Property = FlexLayout.GrowProperty, Value = 1f });
            boxViewSeparatorHorizontalStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 2d });
            boxViewSeparatorHorizontalStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("CellSeparatorTint") });
            resources.Add("BoxViewSeparatorHorizontalStyle", boxViewSeparatorHorizontalStyle);

            var headerDataTemplate = new DataTemplate(LoadSceneHeaderTemplate);
            resources.Add("HeaderDataTemplate", headerDataTemplate);

            var separatorDataTemplate = new DataTemplate(LoadSeparatorTemplate);
            resources.Add("SeparatorDataTemplate", separatorDataTemplate);

            var lightsItemDataTemplate = CreateSceneLightsDetailsTemplate();
            resources.Add("LightsItemDataTemplate", lightsItemDataTemplate);

            var blindsItemDataTemplate = CreateSceneBlindsDetailsTemplate();
            resources.Add("BlindsItemDataTemplate", blindsItemDataTemplate);

            var templateSelector = new SceneDetailListDataTemplateSelector
            {
                BlindsItemTemplate = blindsItemDataTemplate,
                LightsItemTemplate = lightsItemDataTemplate,
                HeaderTemplate = headerDataTemplate,
                SeparatorTemplate = separatorDataTemplate
            };
            resources.Add("SceneDetailListDataTemplateSelector", templateSelector);

            SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundTint");

            var titleView = new StackLayout { Style = FindStyle("TitleViewStackLayoutStyle"), AutomationId = "PageTitleView" };
            var titleImage = new Image { Style = FindStyle("TitleViewLeftImageStyle"), AutomationId = "PageTitleLeftImage" };
            titleImage.SetBinding(Image.SourceProperty, new Binding("RSSI", converter: signalBarConverter));
            titleView.Children.Add(titleImage);
            var titleLabel = new Label { Style = FindStyle("TitleViewLabelStyle"), AutomationId = "PageTitleText" };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            titleView.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleView);

            var scrollView = new ScrollView { Style = scrollViewMainStyle };
            var mainStack = new StackLayout { Style = stackLayoutMainStyle };

            var headerFlex = new FlexLayout { Style = flexLayoutHeaderStyle };
            headerFlex.Children.Add(new BoxView { Style = boxViewMarginStyle });
            var sceneNameLabel = new Label { Style = labelSummaryHeaderStyle, AutomationId = "SceneNameLabel" };
            sceneNameLabel.SetBinding(Label.TextProperty, new Binding("SceneName"));
            headerFlex.Children.Add(sceneNameLabel);
            headerFlex.Children.Add(new BoxView { Style = boxViewPaddingStyle });
            var sceneActiveImage = new Image
            {
                Style = imageHeaderStyle,
                Source = (string)new ImageThemeExtension { Source = "ic_checkmark_green" }.ProvideValue(null),
                AutomationId = "SceneActiveImage"
            };
            sceneActiveImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSceneActive"));
            headerFlex.Children.Add(sceneActiveImage);
            headerFlex.Children.Add(new BoxView { Style = boxViewMarginStyle });
            mainStack.Children.Add(headerFlex);

            var sceneDetailList = new RepeatableFlex { Style = repeatableFlexStyle, AutomationId = "SceneDetailList" };
            sceneDetailList.SetBinding(RepeatableFlex.ItemsSourceProperty, new Binding("Items"));
            sceneDetailList.ItemTemplate = templateSelector;
            mainStack.Children.Add(sceneDetailList);

            scrollView.Content = mainStack;
            Content = scrollView;
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked before application resources, and a value that is not a
            // Style gives null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
