/*
 * Chooses which of four templates, each set from outside as a property, displays a light group
 * item, based on the item's light configuration.
 */
using TORMETO.Shared.Enums;
using TORMETO.ViewModel.Sections.Lights.Devices.Groups;
using Xamarin.Forms;

namespace TORMETO.View.Templates
{
    public class LightGroupItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DimItemTemplate { get; set; }

        public DataTemplate ToggleItemTemplate { get; set; }

        public DataTemplate CctItemTemplate { get; set; }

        public DataTemplate RaiseLowerItemTemplate { get; set; }
        
        /// <summary>
        /// Toggle is the fallback for items that aren't light group items and for any configuration
        /// without a case below.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            DeviceLightGroupItemViewModel lightItem = item as DeviceLightGroupItemViewModel;
            // The cast yields null for any other item type and for null itself, so those skip the
            // switch.
            if (lightItem != null)
            {
                switch (lightItem.LightConfiguration)
                {
                    // Each matching case returns at once, so an unset template property returns
                    // null here instead of falling back to the toggle template.
                    case LightConfigurationEnum.Dim:
                        return DimItemTemplate;
                    case LightConfigurationEnum.CCT:
                        return CctItemTemplate;
                    case LightConfigurationEnum.RaiseLower:
                        return RaiseLowerItemTemplate;
                }
            }

            return ToggleItemTemplate;
        }
    }
}
