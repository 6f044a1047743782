/*
 * Builds in code the item template for the popup's modification entries. Each item is a stack
 * layout holding an image and a label, bound to the item's ModificationType and StringValue.
 * Styles and converters come from a lookup that checks the page's own resources before the
 * application's.
 */
using TORMETO.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace TORMETO.View.Pages.Preferences
{
    public partial class PreferenceQuickAccessPopupPage : PopupPage
    {
        private DataTemplate CreateModificationItemTemplate()
        {
            // The factory runs for each realised item, so every item gets new controls, and
            // resources are looked up then rather than when the template is created.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Style = (Style)LookupResource("PreferenceItemModificationStackLayoutStyle")
                };

                var image = new Image
                {
                    Style = (Style)LookupResource("PreferenceItemModificationImageStyle")
                };
                // The label repeats this binding with the parameter "Value", so the image and
                // label of one item receive separate automation ids derived from the same
                // ModificationType.
                image.SetBinding(AutomationBinding.AutomationIdProperty,
                    new Binding("ModificationType",
                        converter: (IValueConverter)LookupResource("StringConcatEndConverter"),
                        converterParameter: "Image"));
                image.SetBinding(Image.SourceProperty,
                    new Binding("ModificationType",
                        converter: (IValueConverter)LookupResource("PreferenceModificationEnumToImageConverter")));
                layout.Children.Add(image);

                var label = new Label
                {
                    Style = (Style)LookupResource("PreferenceItemModificationLabelStyle")
                };
                label.SetBinding(AutomationBinding.AutomationIdProperty,
                    new Binding("ModificationType",
                        converter: (IValueConverter)LookupResource("StringConcatEndConverter"),
                        converterParameter: "Value"));
                label.SetBinding(Label.TextProperty, new Binding("StringValue"));
                layout.Children.Add(label);

                return layout;
            });
        }

        private object LookupResource(string key)
        {
            // The page's dictionary takes precedence. A key missing there falls back to the
            // application dictionary's indexer, which throws if the key is absent from both.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
