using TORMETO.ViewModel;
using TORMETO.ViewModel.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences.Sections.Blinds
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceInfiniteBlindsView : BaseSectionView
    {
        #region Attributes

        // Preference Infinite Blinds ViewModel
        private PreferenceBlindsInfiniteVM _VM_PREFERENCE_INFINITE_BLINDS => BaseContext as PreferenceBlindsInfiniteVM;
        #endregion Attributes
    }
}
