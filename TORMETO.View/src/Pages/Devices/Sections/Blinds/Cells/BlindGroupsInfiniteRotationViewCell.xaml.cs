/*
 * Code-behind for a Xamarin.Forms list cell whose content is declared in build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Blinds.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlindGroupsInfiniteRotationViewCell : ViewCell
    {
        public BlindGroupsInfiniteRotationViewCell()
        {
            // Builds the XAML content; any later constructor code must follow this call.
            InitializeComponent();
        }
    }
}
