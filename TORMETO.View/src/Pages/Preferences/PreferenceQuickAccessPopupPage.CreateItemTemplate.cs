/*
 * Builds in code the list cell for creating a quick access item: a grid with a flex repeater of
 * modifications in its wide left column, a create image on the right and a thin separator row
 * below. Styles are found by key through the chain of parent objects in parentValues, then in
 * application resources. Each modification row gets its own loader, whose parent chain has the new
 * template, repeater, grid and cell placed ahead of the outer chain.
 */
using AiForms.Effects;
using AiForms.Layouts;
using Acr.UserDialogs;
using TORMETO.Model.Shared;
using TORMETO.View.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences
{
	public partial class PreferenceQuickAccessPopupPage : PopupPage
	{
		private sealed partial class CreateItemTemplateLoader
		{
			internal object[] parentValues;
			internal PreferenceQuickAccessPopupPage root;

			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				var grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				// Row 1 is one unit high and holds only the separator; column 1 is 42 units wide
				// and holds only the image.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });

				var repeater = new RepeatableFlex();
				repeater.Style = (Style)FindResource("PreferenceItemCreateFlexRepeaterStyle");
				repeater.SetBinding(RepeatableFlex.ItemsSourceProperty, new Binding("PreferenceModifications"));

				var itemLoader = new ModificationItemTemplateLoader { root = root };
				var itemTemplate = new DataTemplate(itemLoader.LoadDataTemplate);
				// The four new objects fill indices 0 to 3 and the outer chain follows them; with
				// two outer parents the array has six entries, and those parents sit at indices 4
				// and 5.
				var itemParents = new object[parentValues.Length + 4];
				Array.Copy(parentValues, 0, itemParents, 4, parentValues.Length);
				itemParents[0] = itemTemplate;
				itemParents[1] = repeater;
				itemParents[2] = grid;
				itemParents[3] = cell;
				itemLoader.parentValues = itemParents;
				repeater.ItemTemplate = itemTemplate;
				grid.Children.Add(repeater);

				var createImage = new Image();
				Grid.SetColumn(createImage, 1);
				// The image spans both rows, so it shares the bottom-right cell with the
				// separator, which spans both columns.
				Grid.SetRowSpan(createImage, 2);
				createImage.Style = (Style)FindResource("PreferenceItemCreateImageStyle");
				createImage.AutomationId = "PreferenceCreateImage";
				var imageTheme = new ImageThemeExtension { Source = "ic_device_preference_quickaccess_create" };
				createImage.Source = (string)((IMarkupExtension)imageTheme).ProvideValue(null);
				grid.Children.Add(createImage);

				var separator = new BoxView();
				Grid.SetRow(separator, 1);
				Grid.SetColumnSpan(separator, 2);
				separator.Style = (Style)FindResource("BoxViewOverlayCellSeparatorStyle");
				grid.Children.Add(separator);

				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Parents are searched in array order, so on a duplicate key the earliest entry wins.
			/// Entries that are not VisualElement, or have no Resources, are skipped. If no parent
			/// has the key, the application resources are tried, and a missing key throws
			/// XamlParseException, which also happens when Application.Current is null.
			/// </summary>
			private object FindResource(string key)
			{
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
					{
						return value;
					}
				}
				var appResources = Application.Current?.Resources;
				if (appResources != null && appResources.TryGetValue(key, out var appValue))
				{
					return appValue;
				}
				throw new XamlParseException($"StaticResource not found for key {key}");
			}

			internal sealed partial class ModificationItemTemplateLoader
			{
				internal object[] parentValues;
				internal PreferenceQuickAccessPopupPage root;

				// One modification row of the create cell, the same row the apply cells show.
				internal object LoadDataTemplate() => root.CreateModificationItemTemplate().CreateContent();
			}
		}
	}
}
