/*
 * Code-behind for a popup that edits a preference's name: it binds a view model built from the id
 * and new-preference flag, focuses the name entry on appearing, and sends cancel and confirm
 * touches to that view model or the navigation manager.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Navigation;
using TORMETO.ViewModel.Preferences;
using Rg.Plugins.Popup.Pages;

namespace TORMETO.View.Pages.Preferences
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PreferenceNameChangePopupPage : PopupPage
    {
        private readonly Boolean _isNewPreference;
		private PreferenceNameChangeViewModel _viewModel;
		
        public PreferenceNameChangePopupPage(Guid id, Boolean isNewPreference)
		{
			_isNewPreference = isNewPreference;

			InitializeComponent();

			BindingContext = _viewModel = new PreferenceNameChangeViewModel(id, isNewPreference);
		}
		
		protected override void OnAppearing()
		{
			base.OnAppearing();

			NameEntry.Focus();
		}

		private async void CancelButtonFrameTouched(Object sender, TouchedEventArgs e)
		{
            // A new preference cancels through the view model's command, while an existing one
            // only closes the popup through the navigation manager.
            if (_isNewPreference == true)
            {
                _viewModel.CancelCommand.Execute(null);
            }
            else
            {
                await MasterDetailNavigationManager.Instance.ClosePreferenceNameChangePopupPageAsync(true);
            }
        }

        private void ConfirmButtonFrameTouched(Object sender, Object e)
		{
            // The entry is unfocused before the confirm command runs, which drops the keyboard
            // first.
            NameEntry.Unfocus();

            _viewModel.ConfirmCommand.Execute(null);
		}
    }
}
