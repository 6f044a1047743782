/*
 * Builds a separator view in code for the scene detail page: a flex layout holding a horizontal
 * separator bar between two margin boxes, each styled by resource key through FindStyle.
 */
using Serilog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
    public partial class DeviceSceneDetailPage : TORMETODataBindedContentPage
    {
        private object LoadSeparatorTemplate()
        {
            var layout = new FlexLayout
            {
                Style = FindStyle("FlexLayoutItemStyle")
            };
            // Children go in margin, bar, margin order, and the flex layout places them in that
            // order, so the bar sits between the two margin boxes.
            layout.Children.Add(new BoxView { Style = FindStyle("BoxViewMarginStyle") });
            layout.Children.Add(new BoxView { Style = FindStyle("BoxViewSeparatorHorizontalStyle") });
            layout.Children.Add(new BoxView { Style = FindStyle("BoxViewMarginStyle") });
            return layout;
        }
    }
}
