/*
 * Popup for passcode entry; the caller's TaskCompletionSource is shared with the view model, so
 * the awaiting caller gets the entered text or a cancellation.
 */
using TORMETO.View.Resources;
using TORMETO.ViewModel;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TORMETO.View.Pages.General
{
    public partial class PasscodeEntryPage : PopupPage
    {
        private readonly TaskCompletionSource<string> _inputCompletionSource;

        public PasscodeEntryPage(TaskCompletionSource<string> inputCompletionSource)
        {
            _inputCompletionSource = inputCompletionSource;
            BindingContext = new PasscodeEntryViewmodel(_inputCompletionSource);

            InitializeComponent();
        }

        void Cancel_Tapped(object sender, System.EventArgs e)
        {
            // The Try form avoids an exception if the source has already completed.
            _inputCompletionSource.TrySetCanceled();
        }
    }
}
