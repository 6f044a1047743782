/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from its paired, compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Lights.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightGroupsCctViewCell : ViewCell
    {
        public LightGroupsCctViewCell()
        {
            // Builds the XAML-defined contents; without this call the cell renders empty.
            InitializeComponent();
        }
    }
}
