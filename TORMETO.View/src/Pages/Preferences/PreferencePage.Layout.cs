/*
 * Builds the preference page in code: local styles, then a title view, a content frame above a
 * horizontal section list, and a row where the discard button and the explanation label swap
 * visibility on SectionHasChange.
 */
using TORMETO.Shared.Enums;
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences
{
	/// <summary>
	/// Page code behind.
	/// </summary>
	public partial class PreferencePage : TORMETODataBindedSectionedContentPage
	{
		private StackLayout TitleStackLayout;
		private Frame ContentFrame;
		private Controls.StackLayoutRepeater SectionListStackLayoutRepeater;

		private void InitializeComponent()
		{
			var invertedBoolConverter = new Converters.InvertedBoolConverter();
			var resources = new ResourceDictionary();
			Resources = resources;
			resources.Add("InvertedBoolConverter", invertedBoolConverter);
			resources.Add("StringConcatEndConverter", new Converters.StringConcatEndConverter());

			resources.Add("ContainerStackLayoutStyle", new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = StackLayout.SpacingProperty, Value = 0d },
					new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d) }
				}
			});

			resources.Add("ContentGridStyle", new Style(typeof(Grid))
			{
				Setters =
				{
					new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
					new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
					new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0d) },
					new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d) },
					new Setter
					{
						Property = Grid.RowDefinitionsProperty,
						Value = new RowDefinitionCollection
						{
							new RowDefinition { Height = GridLength.Star },
							new RowDefinition { Height = new GridLength(80d) }
						}
					},
					new Setter
					{
						Property = Grid.ColumnDefinitionsProperty,
						Value = new ColumnDefinitionCollection
						{
							new ColumnDefinition { Width = GridLength.Star }
						}
					}
				}
			});

			resources.Add("ContentFrameStyle", new Style(typeof(Frame))
			{
				Setters =
				{
					new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(24d, 24d, 24d, 0d) },
					new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(0d) },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
					new Setter { Property = Frame.HasShadowProperty, Value = false }
				}
			});

			resources.Add("SectionStackLayoutRepeaterStyle", new Style(typeof(Controls.StackLayoutRepeater))
			{
				Setters =
				{
					new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
					new Setter { Property = StackLayout.SpacingProperty, Value = 10d }
				}
			});

			resources.Add("SectionOuterGridStyle", new Style(typeof(Grid))
			{
				Setters =
				{
					new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
					new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
					new Setter
					{
						Property = Grid.RowDefinitionsProperty,
						Value = new RowDefinitionCollection
						{
							new RowDefinition { Height = new GridLength(2d) },
							new RowDefinition { Height = new GridLength(14d) },
							new RowDefinition { Height = new GridLength(44d) }
						}
					},
					new Setter
					{
						Property = Grid.ColumnDefinitionsProperty,
						Value = new ColumnDefinitionCollection
						{
							new ColumnDefinition { Width = new GridLength(44d) },
							new ColumnDefinition { Width = new GridLength(14d) },
							new ColumnDefinition { Width = new GridLength(2d) }
						}
					}
				}
			});

			resources.Add("SectionInnerGridStyle", new Style(typeof(Grid))
			{
				Setters =
				{
					new Setter { Property = AiForms.Effects.Border.WidthProperty, Value = 2.5 },
					new Setter { Property = AiForms.Effects.Border.RadiusProperty, Value = 30d },
					DynamicResourceSetter(AiForms.Effects.Border.ColorProperty, "BorderTint"),
					new Setter
					{
						Property = Grid.RowDefinitionsProperty,
						Value = new RowDefinitionCollection
						{
							new RowDefinition { Height = new GridLength(60d) }
						}
					},
					new Setter
					{
						Property = Grid.ColumnDefinitionsProperty,
						Value = new ColumnDefinitionCollection
						{
							new ColumnDefinition { Width = new GridLength(60d) }
						}
					}
				}
			});

			resources.Add("SectionImageStyle", new Style(typeof(Image))
			{
				Setters =
				{
					new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d }
				}
			});

			resources.Add("SectionHasChangeBadgeFrameStyle", new Style(typeof(Frame))
			{
				Setters =
				{
					new Setter { Property = Frame.CornerRadiusProperty, Value = 7f },
					new Setter { Property = Frame.HasShadowProperty, Value = false },
					DynamicResourceSetter(VisualElement.BackgroundColorProperty, "SliderHasChangeTint")
				}
			});

			resources.Add("ExplanationDiscardGridStyle", new Style(typeof(Grid))
			{
				Setters =
				{
					new Setter { Property = Grid.RowSpacingProperty, Value = 0d },
					new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
					new Setter
					{
						Property = Grid.RowDefinitionsProperty,
						Value = new RowDefinitionCollection
						{
							new RowDefinition { Height = new GridLength(84d) }
						}
					},
					new Setter
					{
						Property = Grid.ColumnDefinitionsProperty,
						Value = new ColumnDefinitionCollection
						{
							new ColumnDefinition { Width = GridLength.Star }
						}
					}
				}
			});

			resources.Add("FrameDiscardButtonStyle", new Style(typeof(Controls.Touchables.TapButtonFrame))
			{
				Setters =
				{
					new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = Device.RuntimePlatform == Device.iOS ? 47d : 50d },
					new Setter { Property = Frame.CornerRadiusProperty, Value = Device.RuntimePlatform == Device.iOS ? 23.5f : 25f },
					new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(40d, 0d, 40d, 0d) },
					new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(20d, 0d, 20d, 0d) },
					new Setter { Property = Frame.HasShadowProperty, Value = false },
					DynamicResourceSetter(Controls.Touchables.BaseButtonFrame.ColorProperty, "ButtonBlueTint"),
					DynamicResourceSetter(Controls.Touchables.BaseButtonFrame.TouchedColorProperty, "ButtonBlueTouchedTint")
				}
			});

			resources.Add("LabelDiscardButtonContentStyle", new Style(typeof(Label))
			{
				BasedOn = FindStaticResource<Style>("LabelBaseMediumStyle"),
				Setters =
				{
					new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					DynamicResourceSetter(Label.TextColorProperty, "ButtonBlueTextTint"),
					new Setter { Property = Label.FontSizeProperty, Value = 15d }
				}
			});

			resources.Add("LabelExplanationStyle", new Style(typeof(Label))
			{
				BasedOn = FindStaticResource<Style>("LabelBaseMediumStyle"),
				Setters =
				{
					new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Xamarin.Forms.View.MarginProperty, Value = new Thickness(30d, 0d, 30d, 0d) }
				}
			});

			resources.Add("ExplanationDiscardSeparatorBoxViewStyle", new Style(typeof(BoxView))
			{
				BasedOn = FindStaticResource<Style>("BoxViewCellSeparatorStyle"),
				Setters =
				{
					new Setter { Property = Xamarin.Forms.View.VerticalOptionsProperty, Value = LayoutOptions.Start }
				}
			});

			SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundTint");

			// Title view
			TitleStackLayout = new StackLayout
			{
				Style = FindStaticResource<Style>("TitleViewStackLayoutStyle"),
				AutomationId = "PageTitleView"
			};
			var titleTapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			titleTapGestureRecognizer.Tapped += NameTapped;
			TitleStackLayout.GestureRecognizers.Add(titleTapGestureRecognizer);

			var titleImage = new Image
			{
				Style = FindStaticResource<Style>("TitleViewLeftImageStyle"),
				AutomationId = "EditPreferenceToolbarItem"
			};
			titleImage.Source = (string)((IMarkupExtension)new ImageThemeExtension { Source = "ic_preference_edit" }).ProvideValue(null);
			TitleStackLayout.Children.Add(titleImage);

			var titleLabel = new Label
			{
				Style = FindStaticResource<Style>("TitleViewLabelStyle"),
				AutomationId = "PageTitleText"
			};
			titleLabel.SetBinding(Label.TextProperty, "PreferenceName");
			TitleStackLayout.Children.Add(titleLabel);

			NavigationPage.SetTitleView(this, TitleStackLayout);

			// Content
			var containerStackLayout = new StackLayout { Style = FindStaticResource<Style>("ContainerStackLayoutStyle") };

			var contentGrid = new Grid { Style = FindStaticResource<Style>("ContentGridStyle") };

			ContentFrame = new Frame { Style = FindStaticResource<Style>("ContentFrameStyle") };
			contentGrid.Children.Add(ContentFrame);

			var sectionScrollView = new ScrollView { Orientation = ScrollOrientation.Horizontal };
			Grid.SetRow(sectionScrollView, 1);

			SectionListStackLayoutRepeater = new Controls.StackLayoutRepeater
			{
				AutomationId = "DeviceSectionList",
				Style = FindStaticResource<Style>("SectionStackLayoutRepeaterStyle")
			};
			SectionListStackLayoutRepeater.SetBinding(Controls.StackLayoutRepeater.ItemsSourceProperty, "SectionList");
			SectionListStackLayoutRepeater.SetValue(Controls.StackLayoutRepeater.ItemTemplateProperty, CreateSectionTemplate());
			sectionScrollView.Content = SectionListStackLayoutRepeater;
			contentGrid.Children.Add(sectionScrollView);

			containerStackLayout.Children.Add(contentGrid);

			// Explanation and discard
			var explanationDiscardGrid = new Grid { Style = FindStaticResource<Style>("ExplanationDiscardGridStyle") };

			var discardButton = new Controls.Touchables.TapButtonFrame
			{
				Style = FindStaticResource<Style>("FrameDiscardButtonStyle"),
				AutomationId = "DiscardPreferenceButton"
			};
			discardButton.SetBinding(VisualElement.IsVisibleProperty, "SectionHasChange");
			discardButton.Touched += DiscardTapButtonFrameTouched;

			var discardLabel = new Label { Style = FindStaticResource<Style>("LabelDiscardButtonContentStyle") };
			discardLabel.Triggers.Add(CreateActiveSectionTextTrigger(DeviceSectionEnum.Lights, "preference_page_discard_light_preference_button_text"));
			discardLabel.Triggers.Add(CreateActiveSectionTextTrigger(DeviceSectionEnum.Temperature, "preference_page_discard_temperature_preference_button_text"));
			discardLabel.Triggers.Add(CreateActiveSectionTextTrigger(DeviceSectionEnum.Fan, "preference_page_discard_fan_preference_button_text"));
			discardLabel.Triggers.Add(CreateActiveSectionTextTrigger(DeviceSectionEnum.Blinds, "preference_page_discard_blind_preference_button_text"));
			discardButton.Content = discardLabel;
			explanationDiscardGrid.Children.Add(discardButton);

			var explanationLabel = new Label
			{
				Style = FindStaticResource<Style>("LabelExplanationStyle"),
				AutomationId = "PreferenceExplanationText"
			};
			explanationLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SectionHasChange", converter: invertedBoolConverter));
			explanationLabel.Triggers.Add(CreateActiveSectionTextTrigger(DeviceSectionEnum.Lights, "preference_page_set_light_preference_info_text"));
			explanationLabel.Triggers.Add(CreateActiveSectionTextTrigger(DeviceSectionEnum.Temperature, "preference_page_set_temperature_preference_info_text"));
			explanationLabel.Triggers.Add(CreateActiveSectionTextTrigger(DeviceSectionEnum.Fan, "preference_page_set_fan_preference_info_text"));
			explanationLabel.Triggers.Add(CreateActiveSectionTextTrigger(DeviceSectionEnum.Blinds, "preference_page_set_blind_preference_info_text"));
			explanationDiscardGrid.Children.Add(explanationLabel);

			var separatorBoxView = new BoxView { Style = FindStaticResource<Style>("ExplanationDiscardSeparatorBoxViewStyle") };
			explanationDiscardGrid.Children.Add(separatorBoxView);

			containerStackLayout.Children.Add(explanationDiscardGrid);

			Content = containerStackLayout;
		}

		private static Setter DynamicResourceSetter(BindableProperty property, string key)
		{
			return new Setter { Property = property, Value = new Xamarin.Forms.Internals.DynamicResource(key) };
		}

		/// <summary>
		/// Shows the localized text only while ActiveSection equals the given section.
		/// </summary>
		private static DataTrigger CreateActiveSectionTextTrigger(DeviceSectionEnum section, string textKey)
		{
			var trigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("ActiveSection"),
				Value = section
			};
			trigger.Setters.Add(new Setter
			{
				Property = Label.TextProperty,
				Value = ((IMarkupExtension)new LocalizeExtension { Text = textKey }).ProvideValue(null)
			});
			return trigger;
		}

		/// <summary>
		/// Checks the page's resources first, then the application's, so local styles must be added
		/// before lookup.
		/// </summary>
		private T FindStaticResource<T>(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return (T)value;
			}

			return (T)Application.Current.Resources[key];
		}
	}
}
