/*
 * Shows a popup for confirming a quick-access name tied to a set of preference modifications. Both
 * are wrapped in a view model that serves as the binding context. The name entry takes focus each
 * time the popup appears. Cancel closes the popup through the shared navigation manager, while
 * confirm runs the view model's command.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

using TORMETO.View.Navigation;

using TORMETO.ViewModel.Preferences;

namespace TORMETO.View.Pages.Preferences
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceQuickAccessNameConfirmationPopupPage : PopupPage
    {
        private PreferenceQuickAccessNameConfirmationViewModel _viewModel = default!;

        public PreferenceQuickAccessNameConfirmationPopupPage(String name, IEnumerable<PreferenceListItemModificationViewModel> preferenceModifications)
        {
            // The context is set before InitializeComponent so the XAML bindings resolve against
            // this view model as they are created.
            BindingContext = _viewModel = new PreferenceQuickAccessNameConfirmationViewModel(name, preferenceModifications);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            NameEntry.Focus();
        }

        private async void CancelButtonFrameTouched(Object sender, Controls.Touchables.Args.TouchedEventArgs e)
        {
            await MasterDetailNavigationManager.Instance.ClosePreferenceQuickAccessNameConfirmationPopupPageAsync(true);
        }

        private void ConfirmButtonFrameTouched(Object sender, Object e)
        {
            // Editing in the entry ends before the command runs.
            NameEntry.Unfocus();
            _viewModel.ConfirmCommand.Execute(null);
        }
    }
}
