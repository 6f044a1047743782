/*
 * Builds the quick-access popup's list header cell in code: a styled container holding a label
 * bound to Name, followed by a separator, with styles looked up by key. It also closes the
 * overlay.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences
{
    public partial class PreferenceQuickAccessPopupPage : PopupPage
    {
        /// <summary>
        /// Because it is async void, callers cannot await the close or observe when it finishes.
        /// </summary>
        async void HandleClose()
        {
            await CloseOverlay();
        }

        DataTemplate CreateListHeaderTemplate()
        {
            // The factory runs once for each header cell the list creates, so every header gets
            // its own container, label and separator.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Style = FindStyle("StackLayoutCellContainerStyle"),
                    AutomationId = "ListHeaderCellContainer"
                };

                var label = new Label
                {
                    Style = FindStyle("LabelHeaderStyle"),
                    AutomationId = "ListHeaderLabel"
                };
                // Binds to a Name property on the header's binding context.
                label.SetBinding(Label.TextProperty, "Name");
                container.Children.Add(label);

                var separator = new BoxView
                {
                    Style = FindStyle("BoxViewOverlayCellSeparatorStyle")
                };
                container.Children.Add(separator);

                return new ViewCell { View = container };
            });
        }

        /// <summary>
        /// Page resources are checked before application resources. A key found in neither returns
        /// null, which leaves the view with its default style.
        /// </summary>
        Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Style)value;
            return null;
        }
    }
}
