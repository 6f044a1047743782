/*
 * Code-behind for a page whose whole layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoConnectInformationPopupPage {
        public AutoConnectInformationPopupPage() {
            // Builds the XAML-declared elements, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
