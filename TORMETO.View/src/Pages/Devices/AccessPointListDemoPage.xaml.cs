/*
 * Backs a Xamarin.Forms page listing demo access points: the constructor binds a lazily created
 * view model before loading the compiled XAML, each appearance turns the drawer swipe gesture on,
 * and each list selection is cleared at once so no row stays selected.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Acr.UserDialogs;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Navigation;
using TORMETO.View.Pages.Devices.Cells;
using TORMETO.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessPointListDemoPage : TORMETODataBindedContentPage
    {
        IEnumerable<Xamarin.Forms.View> _helpViews;

        private static ILog Log
        {
            // A logger is fetched from the provider on each access rather than kept in a field.
            get { return LogProvider.For<AccessPointListDemoPage>(); }
        }

        private AccessPointListDemoViewModel _accessPointListViewModel;

        public AccessPointListDemoPage()
        {
            // Reading ViewModel here creates the instance, so it is already the binding context
            // when InitializeComponent runs.
            BindingContext = ViewModel;

            InitializeComponent();
        }

        protected override BaseViewModel ViewModel
        {
            get
            {
                // Created on first read and reused afterwards, so every read returns the same
                // instance.
                if (_accessPointListViewModel == null)
                {
                    _accessPointListViewModel = new AccessPointListDemoViewModel();
                }

                return _accessPointListViewModel;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Set on each appearance rather than once, so returning to this page turns the gesture
            // back on.
            MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = true;
        }

        private void DemoAccessPointListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

    }
}
