/*
 * A Xamarin.Forms list cell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Blinds.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlindGroupsNoRotationViewCell : ViewCell
    {
        public BlindGroupsNoRotationViewCell()
        {
            // Builds the cell's controls from that compiled XAML.
            InitializeComponent();
        }
    }
}
