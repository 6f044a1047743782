/*
 * Shows the detail page for one device scene and keeps an EcoVue icon in its toolbar in step with
 * the view model. The constructor builds the view model lazily from the scene id, and the page
 * registers for its PropertyChanged events only while it is visible. Each EcoVue change is
 * marshalled to the main thread, which then adds, updates or removes the single toolbar item
 * tagged "EcovueToolbarItem". App suspend and resume are forwarded to the view model.
 */
using TORMETO.Shared.Enums;
using TORMETO.View.Navigation;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Sections;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Scenes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceSceneDetailPage : TORMETODataBindedContentPage
    {
        DeviceSceneDetailListViewModel _viewModel;
        int _sceneId;

        public DeviceSceneDetailPage(int sceneId)
        {
            // The id must be stored before the ViewModel getter runs on the next line, because
            // that getter builds the view model from it.
            this._sceneId = sceneId;
            this.BindingContext = this.ViewModel;
            InitializeComponent();
        }

        protected override BaseViewModel ViewModel 
        {
            get
            {
                // Creates the view model once, so bindings and event handlers all share one
                // instance.
                if (_viewModel == null)
                {
                    _viewModel =  new DeviceSceneDetailListViewModel(_sceneId);
                }

                return _viewModel;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Unsubscribed in OnDisappearing, so a hidden page no longer updates its toolbar.
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;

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

        /// <summary>
        /// Clears the selection so no row stays highlighted and tapping the same row again still
        /// raises the event.
        /// </summary>
        void SceneDetailList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(DeviceSceneDetailListViewModel.EcoVue):
                    // Toolbar items are UI state, so changes that may arrive on another thread are
                    // applied on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetEcovueToolbarItem();
                    });
                    break;
            }
        }

        private void SetEcovueToolbarItem()
        {
            // The AutomationId lets the page find its own item, so repeated calls never add a
            // second icon.
            var ecovueToolbarItem = ToolbarItems.FirstOrDefault(ti => ti.AutomationId == "EcovueToolbarItem");
            if (ecovueToolbarItem == null)
            {
                if (_viewModel.EcoVue != EcoVueEnum.None)
                {
                    ToolbarItems.Add(
                    new ToolbarItem()
                    {
                        AutomationId = "EcovueToolbarItem",
                        Text = string.Empty,
                        IconImageSource = $"ic_ecovue_{((int)_viewModel.EcoVue)}"
                    });
                }
            }
            else
            {
                // Level_1 to Level_4 swap the icon and None removes the item; any other value
                // leaves it unchanged.
                switch (_viewModel.EcoVue)
                {
                    case EcoVueEnum.Level_1:
                    case EcoVueEnum.Level_2:
                    case EcoVueEnum.Level_3:
                    case EcoVueEnum.Level_4:
                        ecovueToolbarItem.IconImageSource = $"ic_ecovue_{((int)_viewModel.EcoVue)}";
                        break;
                    case EcoVueEnum.None:
                        ToolbarItems.Remove(ecovueToolbarItem);
                        break;
                }
            }
        }
    }
}
