/*
 * Drawer menu page that binds itself to a lazily created view model and switches its header styles
 * to smaller variants on small screens. It passes its appearing and disappearing events on to that
 * view model. Each tap handler hands navigation to the shared master-detail navigation manager.
 */
using TORMETO.Shared.Enums;
using TORMETO.View.Navigation;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DrawerMenuPage : ContentPage
    {
        private const string LABEL_HEADER_STYLE = "LabelHeaderStyle";
        private const string LABEL_HEADER_STYLE_SMALL = "LabelHeaderStyleSmall";
        private const string IMAGE_HEADER_STYLE = "ImageHeaderStyle";
        private const string IMAGE_HEADER_STYLE_SMALL = "ImageHeaderStyleSmall";

        private DrawerMenuViewModel _viewModel;
        /// <summary>
        /// Creates the view model on first access and returns that same instance afterwards, so the
        /// binding context and the lifecycle calls share one object.
        /// </summary>
        protected BaseViewModel ViewModel => _viewModel ?? (_viewModel = new DrawerMenuViewModel());

        #region Constructors

        public DrawerMenuPage()
        {
            // The binding context is assigned before the XAML is loaded, so bindings already have
            // a source when they are created.
            BindingContext = ViewModel;

            InitializeComponent();
            
            // The styles are swapped only when all four keys exist in this page's resources;
            // otherwise the regular styles stay.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small &&
                Resources.ContainsKey(LABEL_HEADER_STYLE) &&
                Resources.ContainsKey(LABEL_HEADER_STYLE_SMALL) &&
                Resources.ContainsKey(IMAGE_HEADER_STYLE) &&
                Resources.ContainsKey(IMAGE_HEADER_STYLE_SMALL))
            {
                // Overwrites each regular key's entry with its small counterpart, so later lookups
                // of the regular key get the small style.
                Resources[LABEL_HEADER_STYLE] = Resources[LABEL_HEADER_STYLE_SMALL];
                Resources[IMAGE_HEADER_STYLE] = Resources[IMAGE_HEADER_STYLE_SMALL];
            }
        }

        #endregion

        #region Overriden methods

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The base handler runs first, then the view model is notified.
            ViewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ViewModel.OnDisappearing();
        }

        #endregion

        #region Command event handlers

        /// <summary>
        /// The false argument is passed through unchanged to the navigation manager.
        /// </summary>
        private async void PreferenceStackLayoutGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            await MasterDetailNavigationManager.Instance.NavigateToPreferenceListPageAsync(false);
        }

        private async void SettingsStackLayoutGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await MasterDetailNavigationManager.Instance.NavigateToSettingsAsync();
        }

        private async void AboutStackLayoutGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await MasterDetailNavigationManager.Instance.NavigateToAboutAsync();
        }

        #endregion
    }
}
