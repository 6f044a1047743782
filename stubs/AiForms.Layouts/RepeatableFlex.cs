// Stand-in for AiForms.Layouts: RepeatableFlex hands its items and template on to a Xamarin.Forms FlexLayout's
// BindableLayout, which makes one child per item and follows the collection's changes.
using Xamarin.Forms;

namespace AiForms.Layouts
{
    public class RepeatableFlex : FlexLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableLayout.ItemsSourceProperty;

        // BindableLayout takes a DataTemplateSelector under a property of its own.
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeatableFlex),
            propertyChanged: (b, o, n) =>
            {
                BindableLayout.SetItemTemplateSelector(b, n as DataTemplateSelector);
                BindableLayout.SetItemTemplate(b, n is DataTemplateSelector ? null : (DataTemplate)n);
            });

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }
    }
}
