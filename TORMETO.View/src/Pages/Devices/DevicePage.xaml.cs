/*
 * Hosts one connected device's controls as a sectioned page, where each section view is built once
 * per page and cached in its own field. The kind of temperature, fan and blinds view is chosen
 * from the navigation arguments given to the constructor. The device view model is created lazily
 * by the SectionedViewModel getter and later drives the lifecycle calls and the disconnect
 * command. While the page is visible it listens for EcoVue changes to add, restyle or remove a
 * toolbar icon. Leaving the page with the hardware back button takes two presses close together,
 * unless a popup is open.
 */
using TORMETO.Shared.Enums;
using TORMETO.Shared.Exceptions;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Navigation;
using TORMETO.View.Pages.Devices.Sections.Actions;
using TORMETO.View.Pages.Devices.Sections.Blinds;
using TORMETO.View.Pages.Devices.Sections.Fan;
using TORMETO.View.Pages.Devices.Sections.Lights;
using TORMETO.View.Pages.Devices.Sections.Scenes;
using TORMETO.View.Pages.Devices.Sections.Temperature;
using TORMETO.View.Services.Managers;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Navigation.Request.Args;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevicePage : TORMETODataBindedSectionedContentPage
    {
        /// <summary>
        /// Seconds allowed between two back presses for the second one to disconnect; the same span
        /// is used as the toast duration.
        /// </summary>
        private const int BACKBUTTON_DISCONNECT_DOUBLECLICK_TIMEOUT = 2;
        private const string BACKBUTTON_DISCONNECT_TOAST = "device_page_backbutton_disconnect_toast";
        private const string ECOVUE_TOOLBAR_ITEM_AUTOMATION_ID = "EcovueToolbarItem";
        private const string APPLY_PREFERENCE_TOOLBAR_ITEM_AUTOMATION_ID = "ApplyPreferenceToolbarItem";
        /// <summary>
        /// Fetches a logger from the provider on each access instead of holding one in a field.
        /// </summary>
        private static ILog Log { get => LogProvider.For<DevicePage>(); }

        /// <summary>
        /// Time of the last back press that showed the disconnect toast; null until the first such
        /// press.
        /// </summary>
        private DateTime? _lastBackPress;
        private DeviceNavigationRequestArgs _navigationRequestArgs;
        /// <summary>
        /// Declared but not read anywhere in this class.
        /// </summary>
        private IEnumerable<Xamarin.Forms.View> _helpViews;        

        /// <summary>
        /// Cached section views, each filled on the first request for its section and returned as
        /// is afterwards.
        /// </summary>
        private BaseSectionView _deviceGlobalLightsSection;
        private BaseSectionView _deviceTemperatureSection;
        private BaseSectionView _deviceFanSection;
        private BaseSectionView _deviceGlobalBlindsSection;
        private BaseSectionView _deviceSceneSection;
        private BaseSectionView _deviceCustomActionsSection;

        /// <summary>
        /// Only assigned inside the SectionedViewModel getter, so the lifecycle handlers below rely
        /// on that getter having run before them.
        /// </summary>
        private DeviceViewModel _deviceViewModel;
        protected override BaseSectionedViewModel SectionedViewModel
        {
            get
            {
                if (_deviceViewModel == null)
                {
                    _deviceViewModel = new DeviceViewModel();
                }
                return _deviceViewModel;
            }
        }

        protected override Frame SectionContentFrame => ContentFrame;

        public DevicePage(DeviceNavigationRequestArgs args)
        {
            _navigationRequestArgs = args;
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against the view model from the start.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Paired with the unsubscribe in OnDisappearing, so the handler is attached only while
            // the page is visible.
            _deviceViewModel.PropertyChanged += DeviceViewModel_PropertyChanged;
            // The apply-preference item is added before the EcoVue item, and it is inserted at
            // index 0, so it stays first in the toolbar.
            SetApplyPreferenceToolbarItem();
            SetEcovueToolbarItem();
            MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = true;
        }

        public override void OnAppResumed()
        {
            base.OnAppResumed();
            // Resuming the app replays the view model's appearing logic, because the page's own
            // OnAppearing does not run on resume.
            _deviceViewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _deviceViewModel.PropertyChanged -= DeviceViewModel_PropertyChanged;
        }

        public override void OnAppSuspended()
        {
            base.OnAppSuspended();
            // Suspending the app replays the view model's disappearing logic to match the resume
            // path above.
            _deviceViewModel.OnDisappearing();
        }

        /// <summary>
        /// Returns true only when a popup is open. Otherwise the press is consumed: a first press
        /// shows a toast, and a second within the timeout disconnects. Example with a 2 second
        /// timeout: press at 0s shows the toast; press at 1.5s disconnects; press at 3s is too late
        /// and shows the toast again, restarting the window.
        /// </summary>
        public override bool AllowBackButtonPress()
        {
            var backButtonAllowed = true;

            var isPopupActive = PopupNavigation.Instance.PopupStack.Any();

            if (!isPopupActive)
            {
                backButtonAllowed = false;

                if (_lastBackPress.HasValue
                    && DateTime.Now.Subtract(_lastBackPress.Value) < TimeSpan.FromSeconds(BACKBUTTON_DISCONNECT_DOUBLECLICK_TIMEOUT))
                {
                    // The back press is still refused here, so leaving the page depends on what
                    // the disconnect command does.
                    _deviceViewModel.DisconnectCommand.Execute(null);

                }
                else
                {
                    UserDialogs.Instance.Toast(LocalizationManager.Instance.Localize(BACKBUTTON_DISCONNECT_TOAST), TimeSpan.FromSeconds(BACKBUTTON_DISCONNECT_DOUBLECLICK_TIMEOUT));
                    // The time is taken only when the toast is shown, so each toast starts a fresh
                    // window.
                    _lastBackPress = DateTime.Now;
                }
            }

            return backButtonAllowed;
        }

        /// <summary>
        /// A section that cannot be built is logged and ends the session by returning to the access
        /// point list with an unforeseen disconnection reason, instead of leaving an empty section
        /// on screen.
        /// </summary>
        protected override async Task ActivateSectionAsync(DeviceSectionEnum section, bool shouldAnimate = false)
        {
            try
            {
                await base.ActivateSectionAsync(section, shouldAnimate);
            }
            catch (SectionCreationFailedException e)
            {
                Log.ErrorException(e.Message, e);
                _deviceViewModel.NavigationToAccessPointList(DisconnectionReasonEnum.Unforeseen);
            }
        }

        /// <summary>
        /// Maps a section to its cached view, and returns null for any value without a case. A
        /// NullReferenceException raised while building a view, for instance from missing
        /// navigation arguments, is rethrown as SectionCreationFailedException, which the override
        /// above catches.
        /// </summary>
        protected override Xamarin.Forms.View GetContentViewForSection(DeviceSectionEnum section)
        {
            Xamarin.Forms.View sectionContent = null;
            try
            {
                switch (section)
                {
                    default:
                        break;
                    case DeviceSectionEnum.Temperature:
                        sectionContent = CreateDeviceTemperatureView();
                        break;
                    case DeviceSectionEnum.Lights:
                        sectionContent = CreateDeviceGlobalLightsView();
                        break;
                    case DeviceSectionEnum.Fan:
                        sectionContent = CreateDeviceFanView();
                        break;
                    case DeviceSectionEnum.Blinds:
                        sectionContent = CreateDeviceGlobalBlindsView();
                        break;
                    case DeviceSectionEnum.Scenes:
                        sectionContent = CreateDeviceSceneListView();
                        break;
                    case DeviceSectionEnum.CustomActions:
                        sectionContent = CreateDeviceCustomActionsView();
                        break;
                }
            }
            catch (NullReferenceException)
            {
                throw new SectionCreationFailedException();
            }
            return sectionContent;
        }

        /// <summary>
        /// Picks one of four temperature views from two flags in the navigation arguments: whether
        /// an ambient reading exists, and whether setpoints are absolute. Every mode other than
        /// Absolute gets the relative view.
        /// </summary>
        private BaseSectionView CreateDeviceTemperatureView()
        {
            if (_deviceTemperatureSection == null)
            {
                if (_navigationRequestArgs.TemperatureHasAmbient)
                {
                    if (_navigationRequestArgs.TemperatureSetpointMode == TemperatureSetpointModeEnum.Absolute)
                    {
                        _deviceTemperatureSection = new DeviceAbsoluteTemperatureAmbientView();
                    }
                    else
                    {
                        _deviceTemperatureSection = new DeviceRelativeTemperatureAmbientView();
                    }
                }
                else
                {
                    if (_navigationRequestArgs.TemperatureSetpointMode == TemperatureSetpointModeEnum.Absolute)
                    {
                        _deviceTemperatureSection = new DeviceAbsoluteTemperatureNoAmbientView();
                    }
                    else
                    {
                        _deviceTemperatureSection = new DeviceRelativeTemperatureNoAmbientView();
                    }
                }
            }
            return _deviceTemperatureSection;
        }

        private BaseSectionView CreateDeviceGlobalLightsView()
        {
            if (_deviceGlobalLightsSection == null)
            {
                _deviceGlobalLightsSection = new DeviceGlobalLightsView();
            }
            return _deviceGlobalLightsSection;
        }

        /// <summary>
        /// Analog fan mode gets the analog view; any other fan mode gets the stepped view.
        /// </summary>
        private BaseSectionView CreateDeviceFanView()
        {
            if (_deviceFanSection == null)
            {
                if (_navigationRequestArgs.FanMode == FanModeEnum.Analog)
                {
                    _deviceFanSection = new DeviceFanAnalogView();
                }
                else
                {
                    _deviceFanSection = new DeviceFanStepView();
                }
            }
            return _deviceFanSection;
        }

        /// <summary>
        /// Only the two louver rotation configurations get rotation views; every other blind
        /// configuration, unknown ones included, falls back to the view without rotation.
        /// </summary>
        private BaseSectionView CreateDeviceGlobalBlindsView()
        {
            if (_deviceGlobalBlindsSection == null)
            {
                switch (_navigationRequestArgs.BlindMode)
                {
                    case BlindConfigurationEnum.LouversRotationPositiveRotationRaiseLower:
                        _deviceGlobalBlindsSection = new DeviceGlobalBlindsPositiveRotationView();
                        break;
                    case BlindConfigurationEnum.LouversRotationInfiniteRotationRaiseLower:
                        _deviceGlobalBlindsSection = new DeviceGlobalBlindsInfiniteRotationView();
                        break;
                    default:
                        _deviceGlobalBlindsSection = new DeviceGlobalBlindsNoRotationView();
                        break;
                }
            }
            return _deviceGlobalBlindsSection;
        }

        private BaseSectionView CreateDeviceSceneListView()
        {
            if (_deviceSceneSection == null)
            {
                _deviceSceneSection = new DeviceSceneListView();
            }
            return _deviceSceneSection;
        }

        private BaseSectionView CreateDeviceCustomActionsView()
        {
            if (_deviceCustomActionsSection == null)
            {
                _deviceCustomActionsSection = new DeviceCustomActionsView();
            }
            return _deviceCustomActionsSection;
        }

        /// <summary>
        /// Keeps the EcoVue toolbar item in line with the view model: Level_1 to Level_4 set an
        /// icon named from the enum's integer value, and None removes the item. The item is found
        /// by its AutomationId, so repeated calls never add a second one.
        /// </summary>
        private void SetEcovueToolbarItem()
        {
            var ecoVueToolbarItem = ToolbarItems.FirstOrDefault(ti => ti.AutomationId == ECOVUE_TOOLBAR_ITEM_AUTOMATION_ID);
            
            if (ecoVueToolbarItem != null)
            {
                // Values not listed in this switch leave the existing item unchanged.
                switch (_deviceViewModel.EcoVue)
                {
                    case EcoVueEnum.Level_1:
                    case EcoVueEnum.Level_2:
                    case EcoVueEnum.Level_3:
                    case EcoVueEnum.Level_4:
                        ecoVueToolbarItem.IconImageSource = string.Format("ic_ecovue_{0}", (int)_deviceViewModel.EcoVue);
                        break;

                    case EcoVueEnum.None:
                        ToolbarItems.Remove(ecoVueToolbarItem);
                        break;
                }
            }
            else
            {
                // When no item exists yet, one is created only for a value other than None.
                if (_deviceViewModel.EcoVue != EcoVueEnum.None)
                {
                    ToolbarItems.Add(new ToolbarItem()
                    {
                        Text = string.Empty,
                        IconImageSource = string.Format("ic_ecovue_{0}", (int)_deviceViewModel.EcoVue),
                        AutomationId = ECOVUE_TOOLBAR_ITEM_AUTOMATION_ID
                    });
                }
            }
        }

        /// <summary>
        /// Adds the preference-list button only once, again found by its AutomationId, because
        /// OnAppearing runs each time the page is shown.
        /// </summary>
        private void SetApplyPreferenceToolbarItem()
        {
            var preferenceListToolbarItem = ToolbarItems.FirstOrDefault(ti => ti.AutomationId == APPLY_PREFERENCE_TOOLBAR_ITEM_AUTOMATION_ID);

            if (preferenceListToolbarItem == null)
            {
                ToolbarItems.Insert(0, new ToolbarItem()
                {
                    Text = string.Empty,
                    IconImageSource = ImageThemeManager.Instance.GetThemeImageFromResourceKey("ic_comfort_small"),
                    Command = new Command(async () =>
                    {
                        await MasterDetailNavigationManager.Instance.NavigateToPreferenceListPopupPageAsync();
                    }),
                    AutomationId = APPLY_PREFERENCE_TOOLBAR_ITEM_AUTOMATION_ID
                });
            }
        }

        private void DeviceViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DeviceViewModel.EcoVue))
            {
                // The event can be raised off the UI thread, and ToolbarItems is a UI collection,
                // so the update is posted to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetEcovueToolbarItem();
                });
            }
        }
    }
}
