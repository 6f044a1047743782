/*
 * Chooses a blind group row template from the item's rotation view model type. It uses the
 * positive or infinite rotation template when the type matches, and the no-rotation template
 * otherwise.
 */
using TORMETO.ViewModel.Sections.Blinds.Devices.Groups;
using Xamarin.Forms;

namespace TORMETO.View.Templates
{
    public class BlindGroupItemTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is DeviceBlindGroupItemPositiveRotationViewModel)
            {
                return PositiveRotationItemTemplate;
            }

            if (item is DeviceBlindGroupItemInfiniteRotationViewModel)
            {
                return InfiniteRotationItemTemplate;
            }
            // Any other item, including null, receives NoRotationItemTemplate.
            return NoRotationItemTemplate;
        }

        public DataTemplate NoRotationItemTemplate { get; set; }

        public DataTemplate PositiveRotationItemTemplate { get; set; }

        public DataTemplate InfiniteRotationItemTemplate { get; set; }
    }
}
