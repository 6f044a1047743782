using TORMETO.ViewModel.Preferences;
using TORMETO.ViewModel.Preferences.Sections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences.Sections.Blinds {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferencePositiveBlindsView : BaseSectionView {

    }
}
