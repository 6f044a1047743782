/*
 * A Xamarin.Forms list cell whose layout is defined in XAML, compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessPointListOutOfRangeViewCell : Xamarin.Forms.ViewCell
    {
        public AccessPointListOutOfRangeViewCell()
        {
            // Builds the cell's views from the XAML, so it must run before any named element is
            // used.
            InitializeComponent();
        }
    }
}
