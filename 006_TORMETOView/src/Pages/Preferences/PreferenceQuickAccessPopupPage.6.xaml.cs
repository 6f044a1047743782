using System.Collections.Generic;
using AiForms.Layouts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences {
    [XamlFilePath ("Pages\\Preferences\\PreferenceQuickAccessPopupPage.xaml")]
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class PreferenceQuickAccessPopupPage : PopupPage {

        private DataTemplate CreatePreferenceItemTemplate () {
            return new DataTemplate (LoadPreferenceItemTemplate);
        }

        /// <summary>
        /// Builds one cell per call: a name label and a wrapping repeater of the item's
        /// PreferenceModifications, with a separator below the info block.
        /// </summary>
        private object LoadPreferenceItemTemplate () {
            var infoLayout = new StackLayout {
                Style = FindStyle ("PreferenceItemInfoStackLayoutStyle")
            };

            var nameLabel = new Label {
                Style = FindStyle ("PreferenceItemNameLabelStyle"),
                AutomationId = "PreferenceItemName"
            };
            nameLabel.SetBinding (Label.TextProperty, "Name");
            infoLayout.Children.Add (nameLabel);

            var modificationRepeater = new RepeatableFlex {
                Style = FindStyle ("PreferenceItemModificationFlexRepeaterStyle")
            };
            modificationRepeater.SetBinding (RepeatableFlex.ItemsSourceProperty, "PreferenceModifications");
            // Each modification gets its own template instance per item.
            modificationRepeater.SetValue (RepeatableFlex.ItemTemplateProperty, new DataTemplate (LoadPreferenceModificationTemplate));
            infoLayout.Children.Add (modificationRepeater);

            // Separator sits outside infoLayout so its style does not apply to it.
            var cellLayout = new StackLayout ();
            cellLayout.Children.Add (infoLayout);

            var separator = new BoxView {
                Style = FindStyle ("BoxViewOverlayCellSeparatorStyle")
            };
            cellLayout.Children.Add (separator);

            return new ViewCell {
                View = cellLayout
            };
        }

        /// <summary>
        /// Looks a style up in the page's own resources first, then in the application's, so a
        /// page-level entry with the same key wins. A missing key throws KeyNotFoundException
        /// rather than leaving the view unstyled, and a value stored under the key that is not a
        /// Style fails the cast.
        /// </summary>
        private Style FindStyle (string key) {
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return (Style)value;
            var application = Application.Current;
            if (application?.Resources != null && application.Resources.TryGetValue (key, out value))
                return (Style)value;
            throw new KeyNotFoundException ($"StaticResource not found for key {key}");
        }
    }
}
