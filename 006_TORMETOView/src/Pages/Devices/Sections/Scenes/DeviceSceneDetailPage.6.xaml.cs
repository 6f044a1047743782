using System;
using TORMETO.Shared.Localization;
using TORMETO.View.Statics;
using TORMETO.View.Utilities;
using TORMETO.Shared.IoC;
using TORMETO.Shared.Models;
using TORMETO.ViewModel.Devices.Sections;
using TORMETO.ViewModel.Protocols;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TORMETO.Shared.Logs;
using TORMETO.Shared.Interfaces;
using TORMETO.Shared.Events;
using TORMETO.ViewModel.Statics.AppInfo;
using TORMETO.Shared.AppInfo;
using Microsoft.AppCenter.Analytics;
using TORMETO.View.Pages.Devices.Sections.Scenes.Popups;
using TORMETO.Shared.Models.Scenes;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeviceSceneDetailPage : TORMETODataBindedContentPage
	{
		#region fields

		private DeviceScenesSectionViewModel _deviceScenesSectionViewModel;
		private bool _isBrandIconExpanded = false;

		#endregion fields

		#region Constructors

		public DeviceSceneDetailPage()
		{
			// The view model comes from the IoC container rather than a constructor parameter, so
			// this page needs a parameterless constructor.
			IOCContainer.Resolve(out _deviceScenesSectionViewModel);

			InitializeLayout(_deviceScenesSectionViewModel);
		}

		#endregion

		#region Instance methods

		/// <summary>
		/// Runs after InitializeComponent, so each new page starts with the brand icon collapsed.
		/// </summary>
		private void InitializeUI()
		{
			_isBrandIconExpanded = false;
		}

		private void InitializeLayout(TORMETOViewModel viewModel)
		{
			// A null view model is rejected before it can become the page's binding context.
			if (viewModel is null)
			{
				throw new ArgumentNullException(nameof(viewModel));
			}

			BindingContext = viewModel;

			// BindingContext is set before the XAML is loaded, so bindings made during
			// InitializeComponent already see the view model.
			InitializeComponent();

			InitializeUI();
		}

		/// <summary>
		/// Builds one row per light group; each row binds to its item's GroupName, LightIntensity
		/// and LightColor, and the children sit in order margin, icon placeholder, swatch with
		/// name, padding, intensity, margin.
		/// </summary>
		protected override DataTemplate LoadDataTemplate()
		{
			return new DataTemplate(() =>
			{
				#region light device button

				var lightColorButton = new Button
				{
					#region StyleClassCell

					Style = (Style)Application.Current.Resources["ButtonLightColorStyle"],

					#endregion styleclasscell

					AutomationId = "SceneLightGroupColor",
				};

				// The swatch colour is bound rather than set, so each row follows its item's
				// LightColor; the converter resource turns it into a Forms colour for
				// BackgroundColor.
				lightColorButton.SetBinding(VisualElement.BackgroundColorProperty,
					new Binding("LightColor", converter: (IValueConverter)Application.Current.Resources["DrawingColorToFormsColorConverter"]));

				#endregion light device button

				var groupNameLabel = new Label
				{
					#region StyleClassCell

					Style = (Style)Application.Current.Resources["LabelItemStyle"],

					#endregion StyleClassCell

					AutomationId = "SceneLightsGroupNameLabel"
				};

				groupNameLabel.SetBinding(Label.TextProperty, "GroupName");

				var intensityLabel = new Label
				{
					#region StyleClassCell

					Style = (Style)Application.Current.Resources["LabelItemStyle"],

					#endregion StyleClassCell

					AutomationId = "SceneLightsIntensityLabel"
				};

				// A shrink of zero keeps the intensity text at full width when the row is tight,
				// so the other children give up space instead.
				FlexLayout.SetShrink(intensityLabel, 0f);
				intensityLabel.SetBinding(Label.TextProperty, "LightIntensity");

				return new FlexLayout()
				{
					Style = (Style)Application.Current.Resources["FlexLayoutItemStyle"],

					AutomationId = "SceneLightsDetailsCell",

					Children =
					{
						#region boxview margin placeholder

						new BoxView
						{
							Style = (Style) Application.Current.Resources["BoxViewMarginStyle"],
						},

						#endregion

						#region box view icon

						new BoxView
						{
							Style = (Style) Application.Current.Resources["BoxViewImagePlaceholderStyle"],
						},

						#endregion

						new StackLayout
						{
							Orientation = StackOrientation.Vertical,
							#region StyleClassCell

							Style = (Style)Application.Current.Resources["StackLayoutCompositeElementStyle"],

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
							Style = (Style) Application.Current.Resources["BoxViewPaddingStyle"],
						},

						#endregion

						intensityLabel,

						#region boxview margin placeholder

						new BoxView
						{
							Style = (Style) Application.Current.Resources["BoxViewMarginStyle"],
						},

						#endregion
					}
				};
			});
		}

		#endregion Instance methods
	}
}
