/*
 * Selects a device section template from the Section value of a DeviceSectionViewModel, falling
 * back to the scene template.
 */
using TORMETO.Shared.Enums;
using TORMETO.ViewModel;
using Xamarin.Forms;

namespace TORMETO.View.Templates
{
    public class DeviceSectionTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // SceneTemplate is the default. It is returned for items that are not a
            // DeviceSectionViewModel, including null, and for any Section value without a case
            // below.
            var dataTemplate = SceneTemplate;

            var itemViewModel = item as DeviceSectionViewModel;
            if (itemViewModel != null)
            {
                // Only Temperature, Lights, Fan and Blinds replace the default; for example,
                // Section Fan returns FanTemplate.
                switch (itemViewModel.Section)
                {
                    case DeviceSectionEnum.Temperature:
                        dataTemplate = TemperatureTemplate;
                        break;
                    case DeviceSectionEnum.Lights:
                        dataTemplate = LightTemplate;
                        break;
                    case DeviceSectionEnum.Fan:
                        dataTemplate = FanTemplate;
                        break;
                    case DeviceSectionEnum.Blinds:
                        dataTemplate = BlindTemplate;
                        break;
                }
            }

            return dataTemplate;
        }

        public DataTemplate TemperatureTemplate { get; set; }

        public DataTemplate LightTemplate { get; set; }

        public DataTemplate FanTemplate { get; set; }

        public DataTemplate BlindTemplate { get; set; }

        public DataTemplate SceneTemplate { get; set; }
    }
}
