using TORMETO.Model.Shared.Entities;
using TORMETO.View.Pages.Shared;
using TORMETO.View.Services.Interfaces;
using TORMETO.ViewModel.PagesViewModel.Devices;
using TORMETO.ViewModel.PagesViewModel.Devices.Sections.Scenes;
using TORMETO.ViewModel.Shared.Interfaces;
using TORMETO.ViewModel.TemplatedPagesViewModel.Template.Templated;
using Serilog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceSceneDetailPage : TORMETODataBindedContentPage
    {
        private object LoadSeparatorTemplate()
        {
            var layout = new FlexLayout
            {
                Style = FindStyle("FlexLayoutItemStyle")
            };
            // Margin boxes on both sides keep the line inset at each end.
            layout.Children.Add(new BoxView { Style = FindStyle("BoxViewMarginStyle") });
            layout.Children.Add(new BoxView { Style = FindStyle("BoxViewSeparatorHorizontalStyle") });
            layout.Children.Add(new BoxView { Style = FindStyle("BoxViewMarginStyle") });
            return layout;
        }

        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // A key found here that holds something other than a Style yields null rather than
                // searching the application resources.
                return value as Style;
            }

            // Falls back to application-wide resources when the page has no entry for the key, so
            // page styles override shared ones of the same name.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            // A missing key gives null, leaving the view with its default look.
            return null;
        }
    }
}
