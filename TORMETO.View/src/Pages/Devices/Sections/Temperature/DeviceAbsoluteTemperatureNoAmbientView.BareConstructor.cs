/*
 * Gives this compiled-XAML section view a parameterless constructor that does nothing beyond
 * running the base section view's constructor.
 */
using TORMETO.View.Pages.Devices.Sections.TemperatureOffset;
using TORMETO.ViewModel.Devices.Sections.Temperature;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Temperature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceAbsoluteTemperatureNoAmbientView : BaseSectionView
    {
        public DeviceAbsoluteTemperatureNoAmbientView()
            : base()
        {
        }

    }
}
