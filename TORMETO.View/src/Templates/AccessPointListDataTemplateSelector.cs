/*
 * Picks the access point list row template by view model type. The out-of-range header and
 * out-of-range items each get their own template, and every other item gets the in-range template.
 */
using TORMETO.ViewModel;
using Xamarin.Forms;

namespace TORMETO.View.Templates
{
    public class AccessPointListDataTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The header type is tested first. Any item matching neither type, including null,
            // falls through to InRangeItemTemplate.
            if (item is AccessPointListOutOfRangeItemHeaderViewModel)
            {
                return OutOfRangeItemHeaderTemplate;
            }

            if (item is AccessPointListOutOfRangeItemViewModel)
            {
                return OutOfRangeItemTemplate;
            }
            return InRangeItemTemplate;
        }

        public DataTemplate InRangeItemTemplate { get; set; }

        public DataTemplate OutOfRangeItemHeaderTemplate { get; set; }

        public DataTemplate OutOfRangeItemTemplate { get; set; }
    }
}
