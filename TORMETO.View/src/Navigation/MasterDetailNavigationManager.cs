/*
 * Drives all screen changes in the app through one shared master-detail page: a drawer menu as
 * master and a navigation page as detail, whose stack holds the pushed pages. Startup picks either
 * the terms page or the master-detail shell from a persisted opt-in flag. Full pages go through
 * NavigateToPageAsync, which closes the drawer, pops every open popup, branches by platform to
 * push, rebuild or trim the stack, then records a navigation telemetry event. Popups are pushed
 * onto the detail navigation, and most of them are skipped when one of the same type is already on
 * the popup stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TORMETO.Shared.Persistence;
using TORMETO.View.Extensions;
using TORMETO.View.Pages;
using TORMETO.View.Pages.Devices;
using TORMETO.View.Pages.Devices.Sections.Blinds;
using TORMETO.View.Pages.Devices.Sections.Lights;
using TORMETO.View.Pages.Devices.Sections.Scenes;
using TORMETO.View.Pages.General;
using TORMETO.View.Pages.General.Settings;
using TORMETO.View.Pages.Preferences;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Navigation.Request.Args;
using TORMETO.ViewModel.Preferences;
using Xamarin.Forms;

namespace TORMETO.View.Navigation
{
    /// <summary>
    /// Singleton used to navigate; every member except the terms page path reads _masterDetailPage,
    /// so NavigateToMasterDetailPage must have run before those members are called.
    /// </summary>
    public class MasterDetailNavigationManager
    {
        private MasterDetailNavigationManager() { }

        /// <summary>
        /// Created by its static initializer, so the Instance getter normally finds it set and the
        /// locked branch runs only if the field is null.
        /// </summary>
        private static MasterDetailNavigationManager _instance = new MasterDetailNavigationManager();

        public static MasterDetailNavigationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new MasterDetailNavigationManager();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Pause after hiding the drawer on Android, used in CloseDrawerMenuAsync.
        /// </summary>
        private const int DRAWERMENU_CLOSE_DELAY_MS = 300;
        /// <summary>
        /// Set only by NavigateToMasterDetailPage; on iOS its Detail can be swapped for a fresh
        /// navigation page when the stack is cleared.
        /// </summary>
        private MasterDetailPage _masterDetailPage;
        private static readonly object _syncLock = new object();

        /// <summary>
        /// On any platform other than Android the setter ignores the value and stores false, so the
        /// drawer can't be swiped open there.
        /// </summary>
        public bool IsDrawerMenuGestureEnabled
        {
            get
            {
                return _masterDetailPage.IsGestureEnabled;
            }
            set
            {
                if (Device.RuntimePlatform != Device.Android)
                {
                    _masterDetailPage.IsGestureEnabled = false;
                    return;
                }

                _masterDetailPage.IsGestureEnabled = value;
            }
        }

        /// <summary>
        /// Picks the first main page from the stored opt-in flag: opted users get the master-detail
        /// shell, others the terms page.
        /// </summary>
        public void Initialize()
        {
            if (PersistenceManager.Instance.IsTermsAndConditionsOpted)
            {
                NavigateToMasterDetailPage();
            }
            else
            {
                NavigateToTermsAndConditionsPage();
            }
        }

        /// <summary>
        /// Replaces the whole main page, so any earlier stack, including the terms page, is dropped
        /// and the access point list becomes the detail root.
        /// </summary>
        public void NavigateToMasterDetailPage()
        {
            var drawerMenuPage = PageFactory.CreateDrawerMenuPage();
            var accessPointListPage = PageFactory.CreateAccessPointListPage();
            var tormetoNavigationPage = new TORMETONavigationPage(accessPointListPage);

            var mdp = new MasterDetailPage
            {
                Master = drawerMenuPage,
                Detail = tormetoNavigationPage
            };
            // Stored before MainPage is assigned so later navigation calls can already reach the
            // new shell.
            _masterDetailPage = mdp;

            Application.Current.MainPage = mdp;
        }

        /// <summary>
        /// Does not touch _masterDetailPage, so only this page's own flow is usable until the
        /// master-detail shell is built.
        /// </summary>
        public void NavigateToTermsAndConditionsPage()
        {
            Application.Current.MainPage = new TORMETONavigationPage(PageFactory.CreateTermsAndConditionsPage());
        }

        /// <summary>
        /// Returns early only when the list page is both first and last on the stack; with pages
        /// above it, it falls through and the stack is cleared down to the list.
        /// </summary>
        public async Task NavigateToAccessPointListAsync()
        {
            await CloseDrawerMenuAsync();
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync();

            if (IsPageRootAndAlone<AccessPointListPage>())
            {
                return;
            }

            var accessPointListPage = PageFactory.CreateAccessPointListPage();
            // If the root is already an access point list and no refresh is forced, the page
            // created above is discarded and the existing root is kept.
            await NavigateToPageAsync(accessPointListPage, clearStack: true, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        public async Task NavigateToAccessPointListAsync(DeviceConnectionFailedNavigationRequestArgs requestArgs)
        {
            // Navigates first because navigation pops every popup; pushing the connection-lost
            // popup before it would have it closed right away.
            await NavigateToAccessPointListAsync();

            if (requestArgs != null)
            {
                var connectionLostPopupPage = PageFactory.CreateBleConnectionLostPopupPage(requestArgs);
                await _masterDetailPage.Detail.Navigation.PushPopupAsync(connectionLostPopupPage);
            }
        }

        /// <summary>
        /// The check on the popup stack keeps a second information popup from being stacked over
        /// the first; the same guard recurs in the other popup methods below.
        /// </summary>
        public async Task NavigateToAutoConnectInformationAsync(Guid accessPointId)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;
            bool isAutoConnectInformationPopupDisplayed = popupStack.Any(p => p is AutoConnectInformationPopupPage);
            if (isAutoConnectInformationPopupDisplayed)
            {
                return;
            }

            var autoConnectInformationPopupPage = PageFactory.CreateAutoConnectInformationPopupPage(accessPointId);
            await _masterDetailPage.Detail.Navigation.PushPopupAsync(autoConnectInformationPopupPage);
        }

        public async Task NavigateToDeepLinkConnectionFailedAsync(bool duplicateFound, string deviceName)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;
            bool isDeepLinkFailedPopupDisplayed = popupStack.Any(p => p is DeepLinkConnectionFailedPopupPage);
            if (isDeepLinkFailedPopupDisplayed)
            {
                return;
            }

            var deepLinkConnectionFailedPopupPage = PageFactory.CreateDeepLinkConnectionFailedPopupPage(duplicateFound, deviceName);
            await _masterDetailPage.Detail.Navigation.PushPopupAsync(deepLinkConnectionFailedPopupPage);
        }

        public async Task NavigateToSimulationAccessPointListAsync()
        {
            await CloseDrawerMenuAsync();
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync();

            if (IsPageRootAndAlone<AccessPointListDemoPage>())
            {
                return;
            }

            var simulationAccessPointListPage = PageFactory.CreateSimulationAccessPointListPage();
            await NavigateToPageAsync(simulationAccessPointListPage, clearStack: true, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        /// <summary>
        /// Unlike the access point list, a device root counts as reached even with pages above it,
        /// so those pages stay when no new page is requested.
        /// </summary>
        public async Task NavigateToDeviceAsync(DeviceNavigationRequestArgs args)
        {
            await CloseDrawerMenuAsync();
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync();

            if (!args.ShouldCreateNewPage && IsPageRoot<DevicePage>())
            {
                return;
            }

            var devicePage = PageFactory.CreateDevicePage(args);
            // forceRefresh follows ShouldCreateNewPage, so an existing device root is replaced
            // rather than reused when a new page was asked for.
            await NavigateToPageAsync(devicePage, clearStack: true, forceRefresh: args.ShouldCreateNewPage, removeDuplicate: false, animate: true);
        }

        /// <summary>
        /// Does nothing if a connection popup of this type is already shown, so repeated requests
        /// don't stack several connection popups.
        /// </summary>
        public async Task NavigateToDeviceConnectionAsync(Guid deviceId, string deviceName, bool connectImmediately, bool isRestoringConnection)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;
            bool isDeviceConnectionPopupDisplayed = popupStack.Any(p => p is DeviceConnectionPopupPage);
            if (isDeviceConnectionPopupDisplayed)
            {
                return;
            }

            var deviceConnectionPage = PageFactory.CreateDeviceConnectionPage(deviceId, deviceName, connectImmediately, isRestoringConnection);
            await _masterDetailPage.Detail.Navigation.PushPopupAsync(deviceConnectionPage);
        }

        public async Task NavigateToBleConnectionFailedAsync(DeviceConnectionFailedNavigationRequestArgs requestArgs)
        {
            var devicesConnectionLostPage = PageFactory.CreateBleConnectionFailedPage(requestArgs);
            await NavigateToPageAsync(devicesConnectionLostPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        public async Task NavigateToDeviceLightGroupPageAsync()
        {
            var groupPage = PageFactory.CreateDeviceLightGroupPage();
            await NavigateToPageAsync(groupPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        public async Task NavigateToDeviceLightGroupColorPickerPageAsync(int index)
        {
            var colorPickerPage = PageFactory.CreateDeviceLightGroupColorPickerPage(index);
            // removeDuplicate leaves only the newly pushed picker, removing any older page of the
            // same type deeper in the stack.
            await NavigateToPageAsync(colorPickerPage, clearStack: false, forceRefresh: false, removeDuplicate: true, animate: true);
        }

        public async Task NavigateToDeviceBlindGroupPageAsync()
        {
            var groupPage = PageFactory.CreateDeviceBlindGroupPage();
            await NavigateToPageAsync(groupPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        public async Task NavigateToDeviceSceneDetailPageAsync(int sceneId)
        {
            var sceneDetailPage = PageFactory.CreateDeviceSceneDetailPage(sceneId);
            await NavigateToPageAsync(sceneDetailPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        /// <summary>
        /// When a preference was deleted, duplicates of the list page are removed and then every
        /// preference page is dropped, e.g. [Device, List, Preference] becomes [Device, List,
        /// Preference, List2], then [Device, Preference, List2], then [Device, List2].
        /// </summary>
        public async Task NavigateToPreferenceListPageAsync(bool preferenceWasDeleted = false)
        {
            var preferencePage = PageFactory.CreatePreferenceListPage();
            await NavigateToPageAsync(preferencePage, clearStack: false, forceRefresh: false, removeDuplicate: preferenceWasDeleted, animate: true);

            // Removes the first match each pass until none remain, so the deleted preference's
            // pages can't be reached by going back.
            while (preferenceWasDeleted && _masterDetailPage.Detail.Navigation.NavigationStack.Any(p => p is PreferencePage))
            {
                var removePage = _masterDetailPage.Detail.Navigation.NavigationStack.First(p => p is PreferencePage);
                _masterDetailPage.Detail.Navigation.RemovePage(removePage);
            }
        }

        public async Task NavigateToPreferenceListPopupPageAsync()
        {
            var popupStack = PopupNavigation.Instance.PopupStack;
            bool isPreferenceListPageDisplayed = popupStack.Any(p => p is PreferenceQuickAccessPopupPage);
            if (isPreferenceListPageDisplayed)
            {
                return;
            }
            var preferenceQuickAccessPage = PageFactory.CreatePreferenceQuickAccessPopupPage();

            await _masterDetailPage.Detail.Navigation.PushPopupAsync(preferenceQuickAccessPage);
        }

        public async Task NavigateToPreferenceNameChangePopupPageAsync(Guid id, bool isNewPreference = false)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;
            bool isPreferenceNameChangePageDisplayed = popupStack.Any(p => p is PreferenceNameChangePopupPage);
            if (isPreferenceNameChangePageDisplayed)
            {
                return;
            }
            var preferenceNameChangePage = PageFactory.CreatePreferenceNameChangePopupPage(id, isNewPreference);

            await _masterDetailPage.Detail.Navigation.PushPopupAsync(preferenceNameChangePage);
        }

        public async Task NavigateToPreferenceQuickAccessNameConfirmationPopupPageAsync(string name, IEnumerable<PreferenceListItemModificationViewModel> preferenceModifications)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;
            bool isPreferenceNameChangePageDisplayed = popupStack.Any(p => p is PreferenceQuickAccessNameConfirmationPopupPage);
            if (isPreferenceNameChangePageDisplayed)
            {
                return;
            }
            var preferenceQuickAccessNameConfirmationPopupPage = PageFactory.CreatePreferenceQuickAccessNameConfirmationPopupPage(name, preferenceModifications);

            await _masterDetailPage.Detail.Navigation.PushPopupAsync(preferenceQuickAccessNameConfirmationPopupPage);
        }

        /// <summary>
        /// Has no duplicate guard and returns the pushed page so the caller can keep hold of it
        /// while it waits on the completion source for the entered text.
        /// </summary>
        public async Task<PasscodeEntryPage> NavigateToPasscodeEntryPopupPageAsync(TaskCompletionSource<string> inputCompletionSource)
        {
            var passcodeEntryPage = PageFactory.CreatePasscodeEntryPage(inputCompletionSource);
            await _masterDetailPage.Detail.Navigation.PushPopupAsync(passcodeEntryPage);
            return passcodeEntryPage;
        }

        public async Task NavigateToPreferenceDeletePopupPageAsync(Guid id)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;
            bool isPreferenceDeletePopupPageDisplayed = popupStack.Any(p => p is PreferenceDeletePopupPage);
            if (isPreferenceDeletePopupPageDisplayed)
            {
                return;
            }
            var preferenceDeletePopupPage = PageFactory.CreatePreferenceDeletePopupPage(id);

            await _masterDetailPage.Detail.Navigation.PushPopupAsync(preferenceDeletePopupPage);
        }

        public async Task NavigateToPreferencePageAsync(Guid id, bool isNewPreference)
        {
            var preferencePage = PageFactory.CreatePreferencePage(id, isNewPreference);
            // removeDuplicate keeps only this newest preference page, so reopening a preference
            // doesn't leave older copies of it below.
            await NavigateToPageAsync(preferencePage, clearStack: false, forceRefresh: false, removeDuplicate: true, animate: true);
        }

        public async Task NavigateToSettingsAsync()
        {
            var settingsPage = PageFactory.CreateSettingsPage();
            await NavigateToPageAsync(settingsPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        public async Task NavigateToTemperatureUnitSelectorAsync()
        {
            var temperatureUnitSelectorPage = PageFactory.CreateTemperatureUnitSelectorPage();
            await NavigateToPageAsync(temperatureUnitSelectorPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        public async Task NavigateToAutoConnectionSelectorAsync()
        {
            var autoConnectionSelectorPage = PageFactory.CreateAutoConnectionSelectorPage();
            await NavigateToPageAsync(autoConnectionSelectorPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        public async Task NavigateToAppColorThemeSelectorAsync()
        {
            var colorThemeSelectorPage = PageFactory.CreateAppColorThemeSelectorPage();
            await NavigateToPageAsync(colorThemeSelectorPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        public async Task NavigateToAnalyticsPreferenceSelectorAsync()
        {
            var analyticsSelectorPage = PageFactory.CreateAnalyticsPreferencePage();
            await NavigateToPageAsync(analyticsSelectorPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        public async Task NavigateToAboutAsync()
        {
            var aboutPage = PageFactory.CreateAboutPage();
            await NavigateToPageAsync(aboutPage, clearStack: false, forceRefresh: false, removeDuplicate: false, animate: true);
        }

        /// <summary>
        /// Goes back one page; a stack with only its root is left as is.
        /// </summary>
        public async Task NavigateBackAsync()
        {
            await PopPageAsync();
        }

        /// <summary>
        /// Pops every popup, not just the connection one, then records a cancel event tagged with
        /// the simulation flag.
        /// </summary>
        public async Task CloseDeviceConnectionPopupPageAsync(bool animate = true)
        {
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync(animate);
            Tracker.TrackEvent(new DeviceConnectCancelTelemetryEvent(ViewModelManager.Instance.IsInSimulation));
        }

        public async Task CloseBleConnectionLostPopupPageAsync(bool animate = true)
        {
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync(animate);
        }

        public async Task CloseAutoConnectionInformationPopupPageAsync(bool animate = true)
        {
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync(animate);
        }

        public async Task ClosePreferenceListPopupPageAsync(bool animate = true)
        {
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync(animate);
        }

        /// <summary>
        /// Removes that exact popup wherever it sits on the popup stack, unlike the methods that
        /// pop all or the top one.
        /// </summary>
        public async Task ClosePopupPageAsync(PopupPage popupPage, bool animate = true)
        {
            try
            {
                await _masterDetailPage.Detail.Navigation.RemovePopupPageAsync(popupPage, animate);
            }
            catch (NullReferenceException)
            {
                // NOT A BUG: Unexplained null reference when multiple Popups are closing at the same time. Resistant to Extension.SafePop<...>PopupAsync().
            }
            catch (InvalidOperationException)
            {
                // NOT A BUG: Unexplained InvalidOperationException when multiple Popups are closing at the same time. Resistant to Extension.SafePop<...>PopupAsync().
            }
        }

        public async Task ClosePreferenceNameChangePopupPageAsync(bool animate = true)
        {
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync(animate);
        }

        /// <summary>
        /// Pops only the topmost popup, so a popup underneath the confirmation stays open.
        /// </summary>
        public async Task ClosePreferenceQuickAccessNameConfirmationPopupPageAsync(bool animate = true)
        {
            await _masterDetailPage.Detail.Navigation.SafePopPopupAsync(animate);
        }

        public async Task ClosePreferenceDeletePopupPageAsync(bool animate = true)
        {
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync(animate);
        }

        public async Task CloseDeepLinkConnectionFailedPopupPageAsync(bool animate = true)
        {
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync(animate);
        }

        /// <summary>
        /// Skips everything, including the Android delay, when the drawer is already hidden.
        /// </summary>
        private async Task CloseDrawerMenuAsync()
        {
            if (_masterDetailPage.IsPresented)
            {
                _masterDetailPage.IsPresented = false;

                if (Device.RuntimePlatform == Device.Android)
                {
                    // HACK: Drawer menu seems to not close before pushing the page.
                    await Task.Delay(DRAWERMENU_CLOSE_DELAY_MS);
                }
            }
        }

        /// <summary>
        /// Looks only at the bottom of the stack; First() throws on an empty sequence, so the stack
        /// must hold at least its root.
        /// </summary>
        private bool IsPageRoot<TPage>()
        {
            return _masterDetailPage.Detail.Navigation.NavigationStack.First() is TPage;
        }

        /// <summary>
        /// True when both the first and last entries are TPage, e.g. [List] is true and [List,
        /// Settings] is false; [List, X, List] would also pass.
        /// </summary>
        private bool IsPageRootAndAlone<TPage>()
        {
            return _masterDetailPage.Detail.Navigation.NavigationStack.First() is TPage
                && _masterDetailPage.Detail.Navigation.NavigationStack.Last() is TPage;
        }

        /// <summary>
        /// TPage is inferred from the static type of the argument, so the type checks below match
        /// against that type, not the runtime type of the page.
        /// </summary>
        private async Task NavigateToPageAsync<TPage>(TPage page, bool clearStack = false, bool forceRefresh = false, bool removeDuplicate = false, bool animate = true) where TPage : Page
        {
            await CloseDrawerMenuAsync();
            await _masterDetailPage.Detail.Navigation.SafePopAllPopupAsync(animate);
            // Only Android and iOS are handled; on any other platform no page is shown, yet the
            // telemetry event is still recorded.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    await NavigateToPageAndroidAsync(page, clearStack, forceRefresh, removeDuplicate);
                    break;
                case Device.iOS:
                    await NavigateToPageiOSAsync(page, clearStack, forceRefresh, removeDuplicate);
                    break;
            }
            // Logs the runtime type name of the page passed in, even when the platform branch kept
            // an existing root instead.
            Tracker.TrackEvent(new NavigateTelemetryEvent(page.GetType().Name, ViewModelManager.Instance.IsInSimulation));
        }

        private async Task NavigateToPageAndroidAsync<TPage>(TPage page, bool clearStack = false, bool forceRefresh = false, bool removeDuplicate = false) where TPage : Page
        {
            if (clearStack)
            {
                // Puts the new page under the current root, then pops to it, e.g. [List, Device,
                // Settings] with a new DevicePage becomes [DevicePage, List, Device, Settings] and
                // then [DevicePage]. If the root is already TPage and no refresh is forced, the
                // new page is never inserted and popping keeps the old root.
                if (forceRefresh || !(_masterDetailPage.Detail.Navigation.NavigationStack.First() is TPage))
                {
                    _masterDetailPage.Detail.Navigation.InsertPageBefore(page, _masterDetailPage.Detail.Navigation.NavigationStack[0]);
                }

                await _masterDetailPage.Detail.Navigation.PopToRootAsync();
            }
            else
            {
                await _masterDetailPage.Detail.Navigation.PushAsync(page);

                // Removes the oldest matching page each pass, so the page just pushed on top is
                // the one that survives, e.g. [A, P, P'] becomes [A, P'].
                while (removeDuplicate && _masterDetailPage.Detail.Navigation.NavigationStack.Count(p => p is TPage) > 1)
                {
                    _masterDetailPage.Detail.Navigation.RemovePage(_masterDetailPage.Detail.Navigation.NavigationStack.First(p => p is TPage));
                }
            }
        }

        private async Task NavigateToPageiOSAsync<TPage>(TPage page, bool clearStack = false, bool forceRefresh = false, bool removeDuplicate = false) where TPage : Page
        {
            if (clearStack)
            {
                // Reuses the existing root by popping to it; otherwise the detail is replaced by a
                // new navigation page holding only the new page, discarding the whole old stack at
                // once.
                if (!forceRefresh && _masterDetailPage.Detail.Navigation.NavigationStack.First() is TPage)
                {
                    await _masterDetailPage.Detail.Navigation.PopToRootAsync();
                }
                else
                {
                    _masterDetailPage.Detail = new TORMETONavigationPage(page);
                }
            }
            else
            {
                await _masterDetailPage.Detail.Navigation.PushAsync(page);

                // Same trimming as on Android: older pages of the type go first, keeping the new
                // one on top.
                while (removeDuplicate && _masterDetailPage.Detail.Navigation.NavigationStack.Count(p => p is TPage) > 1)
                {
                    _masterDetailPage.Detail.Navigation.RemovePage(_masterDetailPage.Detail.Navigation.NavigationStack.First(p => p is TPage));
                }
            }
        }

        private async Task PopPageAsync()
        {
            // With only the root left there is nothing to go back to, so the call returns without
            // popping.
            if (_masterDetailPage.Detail.Navigation.NavigationStack.Count <= 1)
            {
                return;
            }

            await _masterDetailPage.Detail.Navigation.PopAsync();
        }
    }
}
