using TORMETO.ViewModel.Sections.Blinds.Devices.Global;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Blinds
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceGlobalBlindsPositiveRotationView :
        BaseSectionView
    {
    }
}
