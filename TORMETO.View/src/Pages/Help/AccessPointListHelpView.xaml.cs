/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Help
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessPointListHelpView : ContentView
    {
        public AccessPointListHelpView()
        {
            // Builds the layout declared in XAML, which must happen before its elements are used.
            InitializeComponent();
        }
    }
}
