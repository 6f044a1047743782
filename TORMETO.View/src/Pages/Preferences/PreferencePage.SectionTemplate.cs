/*
 * Builds, in code, the data template for each section cell of the preference page: a ViewCell
 * whose outer grid holds a tappable inner grid with the section image and a selection label, plus
 * a change badge frame. Styles and the converter are looked up by key, first in the page's
 * resources and then in the application's. All bindings resolve against the cell's binding
 * context, so they expect Section, Selected, SectionImage, HasContent and SelectSectionCommand on
 * each item.
 */
using TORMETO.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences
{
    public partial class PreferencePage : TORMETODataBindedSectionedContentPage
    {
        private DataTemplate CreateSectionTemplate()
        {
            // The factory runs once per created cell, so each cell gets its own controls and tap
            // recognizer, and resources are looked up again each time.
            return new DataTemplate(() =>
            {
                var converter = (IValueConverter)FindStaticResource("StringConcatEndConverter");

                var outerGrid = new Grid
                {
                    Style = (Style)FindStaticResource("SectionOuterGridStyle")
                };

                var innerGrid = new Grid
                {
                    Style = (Style)FindStaticResource("SectionInnerGridStyle")
                };
                // Spanning three rows and columns lets the inner grid fill the outer grid, while
                // the badge added later is drawn over it at row 1, column 1.
                Grid.SetRowSpan(innerGrid, 3);
                Grid.SetColumnSpan(innerGrid, 3);
                // Each automation id is the converter's result for the Section value and a
                // distinct parameter, so the parts of one cell get different ids.
                innerGrid.SetBinding(AutomationBinding.AutomationIdProperty,
                    new Binding("Section", converter: converter, converterParameter: "Section"));
                innerGrid.SetBinding(AiForms.Effects.Border.OnProperty, new Binding("Selected"));

                // A tap anywhere in the inner grid runs the bound command, with no command
                // parameter set.
                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectSectionCommand"));
                innerGrid.GestureRecognizers.Add(tapGesture);

                var sectionImage = new Image
                {
                    Style = (Style)FindStaticResource("SectionImageStyle")
                };
                sectionImage.SetBinding(AutomationBinding.AutomationIdProperty,
                    new Binding("Section", converter: converter, converterParameter: "SectionImage"));
                sectionImage.SetBinding(Image.SourceProperty, new Binding("SectionImage"));
                innerGrid.Children.Add(sectionImage);

                var selectedLabel = new Label();
                selectedLabel.SetBinding(AutomationBinding.AutomationIdProperty,
                    new Binding("Section", converter: converter, converterParameter: "SectionSelected"));
                // The label has no text; it only shows selection state, being visible when
                // Selected is true and findable by its automation id.
                selectedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected"));
                innerGrid.Children.Add(selectedLabel);

                outerGrid.Children.Add(innerGrid);

                var changeBadge = new Frame
                {
                    Style = (Style)FindStaticResource("SectionHasChangeBadgeFrameStyle")
                };
                Grid.SetRow(changeBadge, 1);
                Grid.SetColumn(changeBadge, 1);
                changeBadge.SetBinding(AutomationBinding.AutomationIdProperty,
                    new Binding("Section", converter: converter, converterParameter: "SectionHasChange"));
                changeBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasContent"));
                outerGrid.Children.Add(changeBadge);

                return new ViewCell { View = outerGrid };
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so they win over application resources with the
            // same key; null comes back when neither has the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
