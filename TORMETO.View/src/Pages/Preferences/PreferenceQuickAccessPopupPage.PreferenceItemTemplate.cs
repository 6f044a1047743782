/*
 * Builds in code the row template for the popup's preference list. Each row is a view cell holding
 * a stack with the bound name label, a repeater of that preference's modifications, and a
 * separator below. Bound items need Name and PreferenceModifications properties.
 */
using System.Collections.Generic;
using AiForms.Layouts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences {
    [XamlFilePath ("Pages\\Preferences\\PreferenceQuickAccessPopupPage.xaml")]
    public partial class PreferenceQuickAccessPopupPage : PopupPage {

        private DataTemplate CreatePreferenceItemTemplate () {
            // Passing the loader method rather than a built cell lets the template build fresh
            // views for every row, so no view is shared between rows.
            return new DataTemplate (LoadPreferenceItemTemplate);
        }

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
            // A nested template is created per cell and applied to each modification item.
            modificationRepeater.SetValue (RepeatableFlex.ItemTemplateProperty, CreateModificationItemTemplate ());
            infoLayout.Children.Add (modificationRepeater);

            // The separator sits in this outer stack, below the styled info layout rather than
            // inside it.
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
    }
}
