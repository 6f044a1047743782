/*
 * Builds the access point list page in code: the view tree, its named elements and a page-level
 * resource dictionary of styles and item templates. InitializeComponent creates four elements that
 * are kept as fields and registers them by name. It then fills Resources before CreateContent
 * runs, because CreateContent looks up those styles by key through FindResource. The content is a
 * root grid holding two alternatives chosen by the IsBleAvailable binding. One is a Bluetooth
 * explanation with a demo button. The other is a list grid with a filter summary, a list or empty
 * state, and a filter panel drawn over the list.
 */
using TORMETO.View.Behaviors;
using TORMETO.View.Controls.Expandables;
using TORMETO.View.Controls.Touchables;
using TORMETO.View.Extensions;
using TORMETO.View.Pages.Help;
using TORMETO.View.Templates;
using Refractored.XamForms.PullToRefresh;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices
{
    public partial class AccessPointListPage : HelpableDataBindedContentPage
    {
        /// <summary>
        /// Created up front in InitializeComponent so they can be registered in the name scope
        /// before CreateContent gives them a style, content and gesture handlers.
        /// </summary>
        private Image FilterSummaryArrowImage;
        private StackLayout FilterStackLayout;
        private ExpandableStackLayout FilterExpandableStackLayout;
        private StackLayout FilterFillerStackLayout;

        /// <summary>
        /// The steps run in this order because AddResources must fill the page dictionary before
        /// CreateContent resolves keys such as GridStyle. If the order were swapped, those lookups
        /// would fall through to application resources and yield null styles.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);

            FilterSummaryArrowImage = new Image();
            FilterStackLayout = new StackLayout();
            FilterExpandableStackLayout = new ExpandableStackLayout();
            FilterFillerStackLayout = new StackLayout();

            RegisterElementName(nameScope, "FilterSummaryArrowImage", FilterSummaryArrowImage);
            RegisterElementName(nameScope, "FilterStackLayout", FilterStackLayout);
            RegisterElementName(nameScope, "FilterExpandableStackLayout", FilterExpandableStackLayout);
            RegisterElementName(nameScope, "FilterFillerStackLayout", FilterFillerStackLayout);

            var resources = new ResourceDictionary();
            Resources = resources;
            AddResources(resources);

            ((IDynamicResourceHandler)this).SetDynamicResource(BackgroundColorProperty, "BackgroundTint");

            NavigationPage.SetTitleView(this, CreateTitleView());

            Content = CreateContent();
        }

        /// <summary>
        /// Registers the element under its name and copies that name into StyleId only when StyleId
        /// is still null, so a StyleId set earlier is kept.
        /// </summary>
        private static void RegisterElementName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Each style is stored under a string key that CreateContent later passes to FindResource,
        /// so renaming a key here means renaming its lookup as well.
        /// </summary>
        private void AddResources(ResourceDictionary resources)
        {
            // Three rows: a star row, an Auto row and a fixed 24-unit row, all in one star column.
            // CreateContent puts the explanation in row 0, sizes row 1 by the demo button and
            // spans the list grid across all three rows.
            var gridStyle = new Style(typeof(Grid));
            gridStyle.Setters.Add(new Setter
            {
                Property = Grid.RowDefinitionsProperty,
                Value = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(24) }
                }
            });
            gridStyle.Setters.Add(new Setter
            {
                Property = Grid.ColumnDefinitionsProperty,
                Value = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            });
            resources.Add("GridStyle", gridStyle);

            // Resources holds only page keys added so far and none of them is this base, so
            // FindResource falls back to application resources here. If the base is not found
            // there either, BasedOn is null.
            var emptyExplanationContainerStyle = new Style(typeof(StackLayout))
            {
                BasedOn = FindResource<Style>("NoMarginStackLayoutStyle")
            };
            // CenterAndExpand lets the container take the spare vertical space and sit in its
            // middle.
            emptyExplanationContainerStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            emptyExplanationContainerStyle.Setters.Add(new Setter { Property = StackLayout.SpacingProperty, Value = 8d });
            resources.Add("StackLayoutEmptyExplanationContainerStyle", emptyExplanationContainerStyle);

            var explanationImageStyle = new Style(typeof(Image));
            explanationImageStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            explanationImageStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 64d });
            explanationImageStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 64d });
            resources.Add("ImageNoAccessPointExplanationContentStyle", explanationImageStyle);

            var noBleLabelStyle = new Style(typeof(Label));
            noBleLabelStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            noBleLabelStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(40, 0, 40, 0) });
            noBleLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            noBleLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 18d });
            resources.Add("LabelNoBLEStyle", noBleLabelStyle);

            // The corner radius is half the height on each platform, 23.5 for 47 on iOS and 25 for
            // 50 elsewhere, so the button ends are fully rounded.
            var explanationButtonStyle = new Style(typeof(TapButtonFrame));
            explanationButtonStyle.Setters.Add(new Setter
            {
                Property = VisualElement.HeightRequestProperty,
                Value = Device.RuntimePlatform == Device.iOS ? 47d : 50d
            });
            explanationButtonStyle.Setters.Add(new Setter
            {
                Property = Frame.CornerRadiusProperty,
                Value = Device.RuntimePlatform == Device.iOS ? 23.5f : 25f
            });
            explanationButtonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(40, 0, 40, 0) });
            explanationButtonStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(20, 0, 20, 0) });
            explanationButtonStyle.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = false });
            // The colour setters use DynamicResource values, so the button colours follow theme
            // resource changes after the style is applied.
            explanationButtonStyle.Setters.Add(new Setter { Property = BaseButtonFrame.ColorProperty, Value = new DynamicResource("ButtonBlueTint") });
            explanationButtonStyle.Setters.Add(new Setter { Property = BaseButtonFrame.TouchedColorProperty, Value = new DynamicResource("ButtonBlueTouchedTint") });
            resources.Add("FrameNoAccessPointExplanationButtonStyle", explanationButtonStyle);

            var explanationButtonContentStyle = new Style(typeof(Label))
            {
                BasedOn = FindResource<Style>("LabelBaseMediumStyle")
            };
            explanationButtonContentStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            explanationButtonContentStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            explanationButtonContentStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("ButtonBlueTextTint") });
            explanationButtonContentStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });
            resources.Add("LabelNoAccessPointExplanationButtonContentStyle", explanationButtonContentStyle);

            // The 50-unit height matches the fixed 50-unit first row of the list grid that holds
            // the filter summary.
            var filterSummaryStackLayoutStyle = new Style(typeof(StackLayout));
            filterSummaryStackLayoutStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });
            filterSummaryStackLayoutStyle.Setters.Add(new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal });
            filterSummaryStackLayoutStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("IconBackgroundTint") });
            filterSummaryStackLayoutStyle.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(10, 0, 0, 0) });
            filterSummaryStackLayoutStyle.Setters.Add(new Setter { Property = StackLayout.SpacingProperty, Value = 10d });
            resources.Add("FilterSummaryStackLayoutStyle", filterSummaryStackLayoutStyle);

            var filterSummaryLabelStyle = new Style(typeof(Label))
            {
                BasedOn = FindResource<Style>("LabelBaseRegularStyle")
            };
            filterSummaryLabelStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            filterSummaryLabelStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            filterSummaryLabelStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(10, 0, 10, 0) });
            filterSummaryLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });
            resources.Add("FilterSummaryLabelStyle", filterSummaryLabelStyle);

            // A 50 by 50 box that matches the 50-unit summary row height.
            var filterSummaryImageLayoutStyle = new Style(typeof(AbsoluteLayout));
            filterSummaryImageLayoutStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50d });
            filterSummaryImageLayoutStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 50d });
            resources.Add("FilterSummaryImageAbsoluteLayoutStyle", filterSummaryImageLayoutStyle);

            var filterSummaryArrowImageStyle = new Style(typeof(Image));
            filterSummaryArrowImageStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 18d });
            filterSummaryArrowImageStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 18d });
            filterSummaryArrowImageStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0, 0, 16, 0) });
            resources.Add("FilterSummaryArrowImageStyle", filterSummaryArrowImageStyle);

            var filterSummaryDismissImageStyle = new Style(typeof(Image));
            // The bounds place an 18 by 18 image 16 units from the top-left corner of the 50 by 50
            // layout above, which centres it: 16 + 18 + 16 = 50.
            filterSummaryDismissImageStyle.Setters.Add(new Setter { Property = AbsoluteLayout.LayoutBoundsProperty, Value = new Rectangle(16, 16, 18, 18) });
            resources.Add("FilterSummaryDismissImageStyle", filterSummaryDismissImageStyle);

            // Fills the space below the filter panel with an overlay tint. CreateContent applies
            // it to FilterFillerStackLayout, and the key is the same as that field's name.
            var filterFillerStyle = new Style(typeof(StackLayout));
            filterFillerStyle.Setters.Add(new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            filterFillerStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("BackgroundOverlayTint") });
            resources.Add("FilterFillerStackLayout", filterFillerStyle);

            // The same three template instances are stored under their own keys and also handed to
            // the selector, so a lookup by key and the selector share objects.
            var inRangeItemTemplate = InRangeItemTemplate;
            resources.Add("InRangeItemDataTemplate", inRangeItemTemplate);

            var outOfRangeItemHeaderTemplate = OutOfRangeHeaderTemplate;
            resources.Add("OutOfRangeItemHeaderDataTemplate", outOfRangeItemHeaderTemplate);

            var outOfRangeItemTemplate = OutOfRangeItemTemplate;
            resources.Add("OutOfRangeItemDataTemplate", outOfRangeItemTemplate);

            // The selector is stored as a resource, and CreateContent reads it back as the list's
            // ItemTemplate.
            var templateSelector = new AccessPointListDataTemplateSelector
            {
                InRangeItemTemplate = inRangeItemTemplate,
                OutOfRangeItemHeaderTemplate = outOfRangeItemHeaderTemplate,
                OutOfRangeItemTemplate = outOfRangeItemTemplate
            };
            resources.Add("AccessPointListDataTemplateSelector", templateSelector);
        }

        /// <summary>
        /// Builds the navigation bar title view from a localized title label. It is shown through
        /// NavigationPage.SetTitleView when the page is hosted in a NavigationPage.
        /// </summary>
        private StackLayout CreateTitleView()
        {
            var titleView = new StackLayout
            {
                Style = FindResource<Style>("TitleViewStackLayoutStyle"),
                AutomationId = "PageTitleView"
            };

            var titleLabel = new Label
            {
                Style = FindResource<Style>("TitleViewLabelStyle"),
                AutomationId = "PageTitleText",
                Text = Localize("accesspoint_list_page_title")
            };
            titleView.Children.Add(titleLabel);

            return titleView;
        }

        /// <summary>
        /// The root grid stacks two groups that bind to IsBleAvailable in opposite ways. The
        /// explanation in row 0 and the demo button in row 1 show only when it is false. The list
        /// grid, spanning all three rows, shows only when it is true.
        /// </summary>
        private Grid CreateContent()
        {
            // Fetched once and reused by every binding that shows an element when its bound flag
            // is false.
            var invertedBoolConverter = FindResource<IValueConverter>("InvertedBoolConverter");

            var rootGrid = new Grid
            {
                Style = FindResource<Style>("GridStyle")
            };

            var noBleContainer = new StackLayout
            {
                Style = FindResource<Style>("StackLayoutEmptyExplanationContainerStyle")
            };
            // The inverted converter makes this container visible only while IsBleAvailable is
            // false.
            noBleContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBleAvailable", converter: invertedBoolConverter));

            var noBleImage = new Image
            {
                Style = FindResource<Style>("ImageNoAccessPointExplanationContentStyle"),
                AutomationId = "NoBLEImage",
                Source = ThemedImage("ic_no_connection")
            };
            noBleContainer.Children.Add(noBleImage);

            // The message is assembled from three spans so that only the middle phrase is bold.
            // The last span is chosen per platform.
            var noBleText = new FormattedString();
            noBleText.Spans.Add(new Span
            {
                Text = Localize("accesspoint_list_noble_explanation_label_intro")
            });
            noBleText.Spans.Add(new Span
            {
                Text = Localize("accesspoint_list_noble_explanation_label_blueooth"),
                FontAttributes = FontAttributes.Bold
            });
            noBleText.Spans.Add(new Span
            {
                Text = Device.RuntimePlatform == Device.iOS
                    ? Localize("accesspoint_list_noble_explanation_label_ios")
                    : Localize("accesspoint_list_noble_explanation_label_android")
            });

            var noBleLabel = new Label
            {
                Style = FindResource<Style>("LabelNoBLEStyle"),
                AutomationId = "NoBLELabel",
                FormattedText = noBleText
            };
            noBleContainer.Children.Add(noBleLabel);
            rootGrid.Children.Add(noBleContainer);

            var simulationButton = new TapButtonFrame
            {
                Style = FindResource<Style>("FrameNoAccessPointExplanationButtonStyle"),
                AutomationId = "SimulationDevicesButton"
            };
            // Row 1 is the Auto row, so this button's height sets that row. The 24-unit row below
            // it leaves a bottom gap.
            Grid.SetRow(simulationButton, 1);
            simulationButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBleAvailable", converter: invertedBoolConverter));
            // Touching the button runs EnableSimulationModeCommand from the binding context.
            simulationButton.SetBinding(BaseButtonFrame.TouchedCommandProperty, "EnableSimulationModeCommand");
            simulationButton.Content = new Label
            {
                Style = FindResource<Style>("LabelNoAccessPointExplanationButtonContentStyle"),
                Text = Localize("accesspoint_list_demo_button_text")
            };
            rootGrid.Children.Add(simulationButton);

            // Rows of 50, 1 and star hold the filter summary, its separator line and the list.
            // RowSpacing 0 keeps the 1-unit separator flush against both neighbours.
            var listGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = new GridLength(1) },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // Spans the root grid's three rows and so overlaps the explanation and demo button.
            // The opposite IsBleAvailable bindings keep only one group visible.
            Grid.SetRowSpan(listGrid, 3);
            listGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBleAvailable");

            var filterSummaryLayout = new StackLayout
            {
                Style = FindResource<Style>("FilterSummaryStackLayoutStyle"),
                AutomationId = "FilterSummaryLayout"
            };
            // The summary bar and its separator show only while FiltersActive is true. Otherwise
            // the triggers below let the list take their space.
            filterSummaryLayout.SetBinding(VisualElement.IsVisibleProperty, "FiltersActive");
            var filterSummaryTap = new TapGestureRecognizer();
            // The summary bar and the filler below the filter panel are wired to the same Tapped
            // handler.
            filterSummaryTap.Tapped += TapGestureRecognizer_Tapped;
            filterSummaryLayout.GestureRecognizers.Add(filterSummaryTap);

            var filterSummaryLabel = new Label
            {
                Style = FindResource<Style>("FilterSummaryLabelStyle"),
                AutomationId = "FilterSummaryString"
            };
            filterSummaryLabel.SetBinding(Label.TextProperty, "FilterSummary");
            filterSummaryLayout.Children.Add(filterSummaryLabel);

            FilterSummaryArrowImage.Style = FindResource<Style>("FilterSummaryArrowImageStyle");
            // Turned 90 degrees from the orientation of its source image. The field keeps it
            // reachable after construction.
            FilterSummaryArrowImage.Rotation = 90;
            FilterSummaryArrowImage.AutomationId = "FilterSummaryExpandDismissArrowImage";
            FilterSummaryArrowImage.Source = ThemedImage("ic_arrow_right");
            filterSummaryLayout.Children.Add(FilterSummaryArrowImage);
            listGrid.Children.Add(filterSummaryLayout);

            var filterSummarySeparator = new BoxView
            {
                Style = FindResource<Style>("BoxViewCellSeparatorStyle")
            };
            Grid.SetRow(filterSummarySeparator, 1);
            filterSummarySeparator.SetBinding(VisualElement.IsVisibleProperty, "FiltersActive");
            listGrid.Children.Add(filterSummarySeparator);

            // RecycleElement reuses cells, so item templates must get their values from bindings
            // rather than set them once per cell. HasUnevenRows lets each template size its own
            // row.
            var accessPointListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                AutomationId = "AccessPointList",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = true
            };
            Grid.SetRow(accessPointListView, 2);
            accessPointListView.SetBinding(VisualElement.IsVisibleProperty, "AccessPointsAvailable");
            // Pull-to-refresh runs RefreshCommand, and the spinner follows IsBusy in both
            // directions.
            accessPointListView.SetBinding(ListView.IsRefreshingProperty, "IsBusy");
            accessPointListView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            // A tap reaches two paths: the ItemSelected handler, and the behavior below that
            // listens for ItemTapped.
            accessPointListView.ItemSelected += AccessPointListView_ItemSelected;
            accessPointListView.SetBinding(ListView.ItemsSourceProperty, "AccessPoints");
            accessPointListView.ItemTemplate = FindResource<DataTemplate>("AccessPointListDataTemplateSelector");

            // The ItemTapped event args pass through ItemTappedConverter before
            // ConnectToDeviceCommand receives them.
            var itemTappedBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = FindResource<IValueConverter>("ItemTappedConverter")
            };
            itemTappedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ConnectToDeviceCommand");
            accessPointListView.Behaviors.Add(itemTappedBehavior);

            // While FiltersActive is false, the trigger moves the list to row 0 and spans it
            // across all three rows, so it takes the 50 + 1 units freed by the hidden summary and
            // separator. When the flag becomes true, the trigger's values are removed and the row
            // 2 set above applies again.
            var listNoFilterTrigger = new DataTrigger(typeof(ListView))
            {
                Binding = new Binding("FiltersActive"),
                Value = false
            };
            listNoFilterTrigger.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
            listNoFilterTrigger.Setters.Add(new Setter { Property = Grid.RowSpanProperty, Value = 3 });
            accessPointListView.Triggers.Add(listNoFilterTrigger);
            listGrid.Children.Add(accessPointListView);

            // The empty state replaces the list when AccessPointsAvailable is false. It is wrapped
            // in a pull-to-refresh layout bound to the same RefreshCommand and IsBusy, so pulling
            // still refreshes when no items are shown.
            var emptyListRefreshLayout = new PullToRefreshLayout
            {
                IsPullToRefreshEnabled = true
            };
            Grid.SetRow(emptyListRefreshLayout, 2);
            emptyListRefreshLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("AccessPointsAvailable", converter: invertedBoolConverter));
            emptyListRefreshLayout.SetBinding(PullToRefreshLayout.RefreshCommandProperty, "RefreshCommand");
            emptyListRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, "IsBusy");

            // Same row rule as the list trigger, so the empty state also fills the grid while no
            // filters are active.
            var refreshNoFilterTrigger = new DataTrigger(typeof(PullToRefreshLayout))
            {
                Binding = new Binding("FiltersActive"),
                Value = false
            };
            refreshNoFilterTrigger.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
            refreshNoFilterTrigger.Setters.Add(new Setter { Property = Grid.RowSpanProperty, Value = 3 });
            emptyListRefreshLayout.Triggers.Add(refreshNoFilterTrigger);

            // A ScrollView gives the pull-to-refresh layout scrollable content to pull even though
            // the message is short.
            var emptyListScrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var noDeviceContainer = new StackLayout
            {
                Style = FindResource<Style>("StackLayoutEmptyExplanationContainerStyle")
            };
            // Bound to the same inverted flag as its parent refresh layout, so it hides together
            // with it.
            noDeviceContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding("AccessPointsAvailable", converter: invertedBoolConverter));

            var noAccessPointImage = new Image
            {
                Style = FindResource<Style>("ImageNoAccessPointExplanationContentStyle"),
                AutomationId = "NoAccessPointImage",
                Source = ThemedImage("ic_accesspoints_no_devices")
            };
            noDeviceContainer.Children.Add(noAccessPointImage);

            var noDeviceLabel = new Label
            {
                Style = FindResource<Style>("LabelNoBLEStyle"),
                AutomationId = "NoDeviceLabel",
                Text = Localize("accesspoint_list_nodevice_explanation_label")
            };
            noDeviceContainer.Children.Add(noDeviceLabel);

            emptyListScrollView.Content = noDeviceContainer;
            emptyListRefreshLayout.Content = emptyListScrollView;
            listGrid.Children.Add(emptyListRefreshLayout);

            // The filter panel shares row 2 with the list and empty state and starts hidden. It
            // has no trigger, so it always stays below the summary row.
            Grid.SetRow(FilterStackLayout, 2);
            FilterStackLayout.Spacing = 0;
            FilterStackLayout.IsVisible = false;

            // The expandable layout's content comes from FilterViewTemplate through its bindable
            // template property.
            FilterExpandableStackLayout.SetValue(ExpandableStackLayout.ExpandableViewTemplateProperty, FilterViewTemplate);
            FilterStackLayout.Children.Add(FilterExpandableStackLayout);

            var filterSeparator = new BoxView
            {
                Style = FindResource<Style>("BoxViewCellSeparatorStyle")
            };
            FilterStackLayout.Children.Add(filterSeparator);

            // The filler takes the remaining height under the filter view with an overlay tint.
            // Tapping it goes to the same handler as the summary bar.
            FilterFillerStackLayout.Style = FindResource<Style>("FilterFillerStackLayout");
            var fillerTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            fillerTap.Tapped += TapGestureRecognizer_Tapped;
            FilterFillerStackLayout.GestureRecognizers.Add(fillerTap);
            FilterStackLayout.Children.Add(FilterFillerStackLayout);

            // Added after the list and empty state, so while visible it draws on top of them in
            // row 2.
            listGrid.Children.Add(FilterStackLayout);
            rootGrid.Children.Add(listGrid);

            return rootGrid;
        }

        /// <summary>
        /// Looks in the page dictionary first and then in application resources. It returns
        /// default(T) (null for reference types) when neither holds the key. A value of another
        /// type makes the cast throw.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (T)value;
            }

            return default(T);
        }

        /// <summary>
        /// Calls the localize markup extension directly with a null service provider and casts its
        /// result to string.
        /// </summary>
        private static string Localize(string key)
        {
            return (string)((IMarkupExtension)new LocalizeExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The extension's result is cast to string and then implicitly converted to an ImageSource
        /// by the Xamarin.Forms string conversion.
        /// </summary>
        private static ImageSource ThemedImage(string source)
        {
            return (string)((IMarkupExtension)new ImageThemeExtension { Source = source }).ProvideValue(null);
        }
    }
}
