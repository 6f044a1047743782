using TORMETO.View.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceSceneDetailPage : TORMETODataBindedContentPage
    {
    }
}
