/*
 * A header row that adds nothing to the base, so selecting it does nothing.
 */
using Xamarin.Forms;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceHeaderListItemViewModel : BasePreferenceListItemViewModel
    {

    }
}
