/*
 * A Xamarin.Forms list cell whose layout comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessPointListInRangeViewCell : ViewCell
    {
        public AccessPointListInRangeViewCell()
        {
            // Builds the views declared in the paired XAML markup for this cell.
            InitializeComponent();
        }
    }
}
