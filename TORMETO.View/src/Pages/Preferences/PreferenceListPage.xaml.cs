/*
 * Shows the preference list bound to a PreferenceListViewModel that the page creates itself. Each
 * time the page appears, it adds an iOS-only toolbar button wired to the view model's add command
 * and turns off the drawer menu swipe gesture.
 */
using System.Linq;
using TORMETO.View.Navigation;
using TORMETO.ViewModel.Preferences;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceListPage : TORMETODataBindedContentPage
    {
        const string ADD_TOOLBAR_ITEM_AUTOMATION_ID = "AddToolbarItem";

        PreferenceListViewModel _viewModel;
        protected override TORMETO.ViewModel.BaseViewModel ViewModel => _viewModel;

        public PreferenceListPage()
        {
            _viewModel = new PreferenceListViewModel();
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against the view model as soon as they are created.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SetAddPreferenceToolbarItem();
            // This page never turns the gesture back on.
            MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = false;
        }

        private void SetAddPreferenceToolbarItem()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // OnAppearing runs on every return to the page, so the lookup by AutomationId
                // keeps the add button from being added twice.
                bool buttonExists = ToolbarItems.FirstOrDefault(ti => ti.AutomationId == ADD_TOOLBAR_ITEM_AUTOMATION_ID) != null;

                if (!buttonExists)
                {
                    ToolbarItems.Add(new ToolbarItem
                    {
                        AutomationId = ADD_TOOLBAR_ITEM_AUTOMATION_ID,
                        Text = string.Empty,
                        IconImageSource = "ic_fab_add",
                        Command = _viewModel.AddPreferenceCommand
                    });
                }
            }
        }

        /// <summary>
        /// Clearing the selection right away lets the same row be tapped again.
        /// </summary>
        private void PreferenceListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
