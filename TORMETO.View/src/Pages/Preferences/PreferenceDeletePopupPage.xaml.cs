/*
 * Popup page for deleting the preference with the given id; the cancel touch handler closes the
 * popup through the shared navigation manager.
 */
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Navigation;
using TORMETO.ViewModel.Preferences;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceDeletePopupPage : PopupPage
    {
        public PreferenceDeletePopupPage(Guid id)
        {
            // The view model is set before InitializeComponent, so XAML bindings find it as soon
            // as they are created.
            BindingContext = new PreferenceDeleteViewModel(id);

            InitializeComponent();
        }

        #region Event Handlers

        /// <summary>
        /// The handler is async void because it is wired as an event handler.
        /// </summary>
        async void CancelButtonFrameTouched(object sender, TouchedEventArgs e) =>
            await MasterDetailNavigationManager.Instance.ClosePreferenceDeletePopupPageAsync(true);

        #endregion
    }
}
