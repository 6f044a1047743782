/*
 * Maps quick-access preference list items to templates. Headers and the creatable item get their
 * own templates, and every other item gets the apply template.
 */
using TORMETO.ViewModel.Preferences;
using Xamarin.Forms;

namespace TORMETO.View.Templates
{
    public class PreferenceQuickAccessTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is PreferenceHeaderListItemViewModel)
            {
                return HeaderTemplate;
            }

            if (item is PreferenceCreatableListItemViewModel)
            {
                return CreateItemTemplate;
            }
            // Null and unrecognized items get ApplyItemTemplate.
            return ApplyItemTemplate;
        }

        public DataTemplate HeaderTemplate { get; set; }

        public DataTemplate CreateItemTemplate { get; set; }

        public DataTemplate ApplyItemTemplate { get; set; }
    }
}
