/*
 * Partial constructor for a section view whose layout comes from XAML compiled at build time; it
 * only builds that layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TORMETO.View.Controls.Sliders;
using TORMETO.View.Tools;
using TORMETO.ViewModel.Sections.Blinds.Devices.Global;

namespace TORMETO.View.Pages.Devices.Sections.Blinds
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceGlobalBlindsPositiveRotationView : BaseSectionView
    {
        public DeviceGlobalBlindsPositiveRotationView()
        {
            // Creates the XAML-declared elements, so any code touching named elements must run
            // after this call.
            InitializeComponent();
        }
    }
}
