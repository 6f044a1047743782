/*
 * Gives the fan step section view a parameterless constructor that loads its XAML layout.
 */
using TORMETO.ViewModel;
using Xamarin.Forms;

namespace TORMETO.View.Pages.Devices.Sections.Fan
{
    public partial class DeviceFanStepView : BaseSectionView
    {
        public DeviceFanStepView()
        {
            InitializeComponent();
        }
    }
}
