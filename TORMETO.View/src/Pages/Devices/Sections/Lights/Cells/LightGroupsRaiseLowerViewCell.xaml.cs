/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes entirely from its XAML; it adds no
 * logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Lights.Cells {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LightGroupsRaiseLowerViewCell : ViewCell {
        public LightGroupsRaiseLowerViewCell() {
        	// Builds the cell's views from the XAML markup; without this call the cell would show
        	// nothing.
        	InitializeComponent();
        }
    }
}
