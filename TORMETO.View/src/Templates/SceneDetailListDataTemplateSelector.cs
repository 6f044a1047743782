/*
 * Chooses the scene detail row template by view model type: blinds, lights, any header derived
 * from the header base, and separators.
 */
using TORMETO.ViewModel.Sections;
using Xamarin.Forms;

namespace TORMETO.View.Templates
{
    public class SceneDetailListDataTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is DeviceSceneDetailBlindsViewModel)
            {
                return BlindsItemTemplate;
            }

            if (item is DeviceSceneDetailLightsViewModel)
            {
                return LightsItemTemplate;
            }

            // Matches any subclass of the header base type, so each concrete header view model
            // shares HeaderTemplate.
            if (item is DeviceSceneDetailHeaderBaseViewModel)
            {
                return HeaderTemplate;
            }

            if (item is DeviceSceneDetailSeparatorViewModel)
            {
                return SeparatorTemplate;
            }

            // Items of any other type, and null, get no template.
            return null;
        }

        public DataTemplate BlindsItemTemplate { get; set; }

        public DataTemplate LightsItemTemplate { get; set; }

        public DataTemplate HeaderTemplate { get; set; }

        public DataTemplate SeparatorTemplate { get; set; }
    }
}
