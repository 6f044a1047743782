/*
 * Shows a device's light groups page bound to a lazily created DeviceLightGroupsViewModel, and
 * keeps an EcoVue toolbar icon in step with the view model's EcoVue value. The constructor binds
 * the view model before loading the XAML. Appearing and disappearing attach and detach a
 * property-change handler, while app resume and suspend forward to the view model's own appearing
 * and disappearing calls. When EcoVue changes, the toolbar item is added, given a new icon or
 * removed on the main thread, and the drawer menu gesture is turned off while the page is shown.
 */
using System.ComponentModel;
using System.Linq;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Sections.Lights.Devices.Groups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Navigation;

namespace TORMETO.View.Pages.Devices.Sections.Lights
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceLightGroupsPage : TORMETODataBindedContentPage
    {
        private DeviceLightGroupsViewModel _viewModel = null;
    
        #region Logging

        private static ILog Log
        {
            get
            {
                return LogProvider.For<DeviceLightGroupsPage>();
            }
        }

        #endregion
        
        #region Constructors

        public DeviceLightGroupsPage()
        {
            // Reading ViewModel here creates _viewModel, so the later handlers can use the field
            // directly; it is bound before InitializeComponent builds the XAML.
            BindingContext = ViewModel;

            InitializeComponent();
        }

        #endregion

        #region Overrides - BaseViewModel

        protected override BaseViewModel ViewModel
        {
            get
            {
                if (_viewModel == null)
                {
                    _viewModel = new DeviceLightGroupsViewModel();
                }

                return _viewModel;
            }
        }
        
        #endregion
        
        #region Overrides - TORMETOContentPage

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Paired with the removal in OnDisappearing, so repeated appearances do not stack
            // handlers.
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;

            // Run on appearing so the toolbar matches the current value even if no change event
            // arrives.
            SetEcovueToolbarItem();
            
            MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = false;
        }

        public override void OnAppResumed()
        {
            base.OnAppResumed();
         
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }
        
        public override void OnAppSuspended()
        {
            base.OnAppSuspended();
                        
            _viewModel.OnDisappearing();
        }

        #endregion

        #region Events

        private void LightGroupsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = sender as ListView;

            // Clearing the selection leaves no row highlighted; this raises ItemSelected again
            // with null, which just sets null once more.
            listView.SelectedItem = null;
        }

        #endregion

        #region Private Methods

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(_viewModel.EcoVue):
                {
                    // The change may be raised off the UI thread, and toolbar items are changed on
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() => { SetEcovueToolbarItem(); });
                }
                break;
            }
        }

        private void SetEcovueToolbarItem()
        {
            // Found by the same AutomationId given when the item is created below, so repeated
            // calls reuse one item rather than adding another.
            var ecovueToolbarItem = ToolbarItems.FirstOrDefault(ti => ti.AutomationId == "EcovueToolbarItem");

            if (ecovueToolbarItem != null)
            {
                switch (_viewModel.EcoVue)
                {
                    case EcoVueEnum.Level_1:
                    case EcoVueEnum.Level_2:
                    case EcoVueEnum.Level_3:
                    case EcoVueEnum.Level_4:
                    {
                        // The icon name is built from the enum's integer value, for example
                        // "ic_ecovue_" followed by the number of Level_2.
                        ecovueToolbarItem.IconImageSource = $"ic_ecovue_{(int) _viewModel.EcoVue}";
                    }
                        break;
                    
                    case EcoVueEnum.None:
                    {
                        ToolbarItems.Remove(ecovueToolbarItem);
                    }
                        break;
                    
                    // Any other value leaves an existing item unchanged.
                    default: return;
                }
            }
            else
            {
                // With no item yet, any value other than None adds one, using the same icon
                // naming.
                if (_viewModel.EcoVue != EcoVueEnum.None)
                {
                    ToolbarItems.Add(new ToolbarItem
                        {
                            AutomationId = "EcovueToolbarItem",
                            Text = string.Empty,
                            IconImageSource = $"ic_ecovue_{(int)_viewModel.EcoVue}"
                        }
                    );
                }
            }
        }

        #endregion
    }
}
