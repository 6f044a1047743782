/*
 * Builds the data template for the rows of a scene's light list, each showing a color swatch, a
 * group name and an intensity. Every row is a flex layout whose children are all styled through
 * FindStyle, with bindings resolved against the row's bound item.
 */
using Xamarin.Forms;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
	public partial class DeviceSceneDetailPage : TORMETODataBindedContentPage
	{
		#region Instance methods

		private DataTemplate CreateSceneLightsDetailsTemplate()
		{
			// The factory runs once per row created, so each row gets its own controls and
			// bindings rather than shared instances.
			return new DataTemplate(() =>
			{
				#region light device button

				var lightColorButton = new Button
				{
					#region StyleClassCell

					Style = FindStyle("ButtonLightColorStyle"),

					#endregion styleclasscell

					AutomationId = "SceneLightGroupColor",
				};

				// The page resources must hold this key with an IValueConverter, or the cast fails
				// while the row is being built.
				lightColorButton.SetBinding(VisualElement.BackgroundColorProperty,
					new Binding("LightColor", converter: (IValueConverter)Resources["DrawingColorToFormsColorConverter"]));

				#endregion light device button

				var groupNameLabel = new Label
				{
					#region StyleClassCell

					Style = FindStyle("LabelItemStyle"),

					#endregion StyleClassCell

					AutomationId = "SceneLightsGroupNameLabel"
				};

				groupNameLabel.SetBinding(Label.TextProperty, "GroupName");

				var intensityLabel = new Label
				{
					#region StyleClassCell

					Style = FindStyle("LabelItemStyle"),

					#endregion StyleClassCell

					AutomationId = "SceneLightsIntensityLabel"
				};

				// A shrink of zero keeps the intensity label at full width when the row is too
				// narrow, so the other children give up space first.
				FlexLayout.SetShrink(intensityLabel, 0f);
				intensityLabel.SetBinding(Label.TextProperty, "LightIntensity");

				// Child order sets the row layout: margin, icon placeholder, color and name stack,
				// padding, intensity, margin.
				return new FlexLayout()
				{
					Style = FindStyle("FlexLayoutItemStyle"),

					AutomationId = "SceneLightsDetailsCell",

					Children =
					{
						#region boxview margin placeholder

						new BoxView
						{
							Style = FindStyle("BoxViewMarginStyle"),
						},

						#endregion

						#region box view icon

						new BoxView
						{
							Style = FindStyle("BoxViewImagePlaceholderStyle"),
						},

						#endregion

						new StackLayout
						{
							Orientation = StackOrientation.Vertical,
							#region StyleClassCell

							Style = FindStyle("StackLayoutCompositeElementStyle"),

							#endregion

							Children =
							{
								lightColorButton,

								groupNameLabel,
							},

						},

						#region boxview padding placeholder

						new BoxView
						{
							Style = FindStyle("BoxViewPaddingStyle"),
						},

						#endregion

						intensityLabel,

						#region boxview margin placeholder

						new BoxView
						{
							Style = FindStyle("BoxViewMarginStyle"),
						},

						#endregion
					}
				};
			});
		}

		#endregion Instance methods
	}
}
