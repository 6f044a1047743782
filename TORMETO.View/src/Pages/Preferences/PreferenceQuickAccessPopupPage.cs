/*
 * Builds one modification item's view in code: a StackLayout holding an Image and a Label, styled
 * and bound to the item's ModificationType and StringValue. LoadDataTemplate creates the controls,
 * and every style and converter it uses comes through FindResource, which searches parentValues in
 * order, then the application resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using TORMETO.View.Controls;

namespace TORMETO.View.Pages.Preferences {
	public partial class PreferenceQuickAccessPopupPage : Rg.Plugins.Popup.Pages.PopupPage {
		private sealed partial class CreateItemTemplateLoader {
			internal sealed partial class ModificationItemTemplateLoader {
				internal object LoadDataTemplate () {
					var layout = new StackLayout ();
					// Each call creates a new layout with its own name scope.
					NameScope.SetNameScope (layout, new NameScope ());
					layout.Style = (Style)FindResource ("PreferenceItemModificationStackLayoutStyle");

					var image = new Image ();
					image.Style = (Style)FindResource ("PreferenceItemModificationImageStyle");
					// The image and the label bind AutomationId to the same ModificationType
					// through one converter but pass different parameters, "Image" and "Value".
					image.SetBinding (AutomationBinding.AutomationIdProperty, new Binding ("ModificationType",
						converter: (IValueConverter)FindResource ("StringConcatEndConverter"),
						converterParameter: "Image"));
					image.SetBinding (Image.SourceProperty, new Binding ("ModificationType",
						converter: (IValueConverter)FindResource ("PreferenceModificationEnumToImageConverter")));
					layout.Children.Add (image);

					var label = new Label ();
					label.Style = (Style)FindResource ("PreferenceItemModificationLabelStyle");
					label.SetBinding (AutomationBinding.AutomationIdProperty, new Binding ("ModificationType",
						converter: (IValueConverter)FindResource ("StringConcatEndConverter"),
						converterParameter: "Value"));
					label.SetBinding (Label.TextProperty, new Binding ("StringValue"));
					layout.Children.Add (label);

					return layout;
				}

				private object FindResource (string key) {
					if (parentValues != null) {
						// The first parent whose created resources hold the key wins; parents
						// whose resources are not created are skipped.
						foreach (var parent in parentValues) {
							if (parent is IResourcesProvider provider && provider.IsResourcesCreated
								&& provider.Resources.TryGetValue (key, out var value))
								return value;
						}
					}
					var appResources = Application.Current?.Resources;
					if (appResources != null && appResources.TryGetValue (key, out var appValue))
						return appValue;
					// An unknown key throws here, so a misspelled resource name fails when the
					// template is loaded.
					throw new KeyNotFoundException ($"StaticResource not found for key {key}");
				}
			}
		}
	}
}
