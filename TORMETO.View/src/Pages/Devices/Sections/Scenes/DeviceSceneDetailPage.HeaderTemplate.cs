/*
 * Builds the scene header view in code: a flex row of spacer boxes around a stacked image and
 * label, whose content and automation ids come from bindings on the binding context. Styles and
 * converters are looked up by key, first in the page's resources and then in the application's.
 */
using TORMETO.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
    public partial class DeviceSceneDetailPage : TORMETODataBindedContentPage
    {
        private object LoadSceneHeaderTemplate()
        {
            var header = new FlexLayout
            {
                Style = FindStaticResource<Style>("FlexLayoutDetailHeaderStyle"),
                AutomationId = "SceneHeaderCell"
            };

            header.Children.Add(new BoxView { Style = FindStaticResource<Style>("BoxViewMarginStyle") });

            var headerElement = new StackLayout
            {
                Style = FindStaticResource<Style>("StackLayoutCompositeHeaderElementStyle")
            };

            var headerImage = new Image { Style = FindStaticResource<Style>("ImageDetailHeaderStyle") };
            headerImage.SetBinding(Image.SourceProperty, "HeaderImage");
            // The automation id comes from the bound Section value run through the converter, with
            // a parameter that differs from the label's.
            headerImage.SetBinding(AutomationBinding.AutomationIdProperty,
                new Binding("Section",
                    converter: FindStaticResource<IValueConverter>("StringConcatEndConverter"),
                    converterParameter: "SectionImage"));
            headerElement.Children.Add(headerImage);

            var headerLabel = new Label { Style = FindStaticResource<Style>("LabelHeaderStyle") };
            headerLabel.SetBinding(Label.TextProperty, "HeaderValue");
            headerLabel.SetBinding(AutomationBinding.AutomationIdProperty,
                new Binding("Section",
                    converter: FindStaticResource<IValueConverter>("StringConcatEndConverter"),
                    converterParameter: "SectionHeader"));
            headerElement.Children.Add(headerLabel);

            // A FlexLayout lays out children in the order they are added, so the row reads margin,
            // image and label stack, padding, margin.
            header.Children.Add(headerElement);
            header.Children.Add(new BoxView { Style = FindStaticResource<Style>("BoxViewPaddingStyle") });
            header.Children.Add(new BoxView { Style = FindStaticResource<Style>("BoxViewMarginStyle") });

            return header;
        }

        /// <summary>
        /// Only the page's own dictionary is checked before the application's, and a value of the
        /// wrong type makes the cast throw.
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
