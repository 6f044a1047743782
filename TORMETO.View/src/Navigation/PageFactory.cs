/*
 * Builds each page and popup page for navigation, with every factory method forwarding its
 * arguments unchanged to the page constructor. Callers can ask for a page by intent without
 * knowing its constructor, and pages that need launch data, such as ids, names, request args or a
 * completion source, receive it here.
 */
using System;
using System.Threading.Tasks;
using TORMETO.View.Pages.Devices;
using TORMETO.View.Pages.Devices.Sections.Blinds;
using TORMETO.View.Pages.Devices.Sections.Lights;
using TORMETO.View.Pages.Devices.Sections.Scenes;
using TORMETO.View.Pages.General;
using TORMETO.View.Pages.General.Settings;
using TORMETO.View.Pages.Preferences;
using TORMETO.ViewModel.Navigation.Request.Args;

namespace TORMETO.View.Navigation
{
	public static class PageFactory
	{
		/// <summary>
		/// Each call builds a new instance; nothing is cached, so two calls never share a page.
		/// </summary>
		public static DrawerMenuPage CreateDrawerMenuPage()
		{
			return new DrawerMenuPage();
		}

		public static AccessPointListPage CreateAccessPointListPage()
		{
			return new AccessPointListPage();
		}

        public static AutoConnectInformationPopupPage CreateAutoConnectInformationPopupPage(Guid accessPointId)
        {
            return new AutoConnectInformationPopupPage(accessPointId);
        }

        public static AccessPointListDemoPage CreateSimulationAccessPointListPage()
		{
			return new AccessPointListDemoPage();
		}

        /// <summary>
        /// The caller keeps the TaskCompletionSource and awaits its Task; the page gets the same
        /// instance, so that await ends only when the source is completed, faulted or cancelled.
        /// </summary>
        public static PasscodeEntryPage CreatePasscodeEntryPage(TaskCompletionSource<string> inputCompletionSource)
        {
            return new PasscodeEntryPage(inputCompletionSource);
        }

        public static TermsAndConditionsPage CreateTermsAndConditionsPage()
        {
            return new TermsAndConditionsPage();
        }

		/// <summary>
		/// Forwards the four connection arguments in the same order; swapping the two bools would
		/// still compile, so keep the order matching the popup constructor.
		/// </summary>
		public static DeviceConnectionPopupPage CreateDeviceConnectionPage(Guid deviceId, string deviceName, bool connectImmediately, bool isRestoringConnection)
		{
			return new DeviceConnectionPopupPage(deviceId, deviceName, connectImmediately, isRestoringConnection);
		}

        /// <summary>
        /// The lost and failed variants take the same DeviceConnectionFailedNavigationRequestArgs,
        /// one for a popup page and one for a full page.
        /// </summary>
        public static BleConnectionLostPopupPage CreateBleConnectionLostPopupPage(DeviceConnectionFailedNavigationRequestArgs requestArgs)
        {
            return new BleConnectionLostPopupPage(requestArgs);
        }

        public static BleConnectionFailedPage CreateBleConnectionFailedPage(DeviceConnectionFailedNavigationRequestArgs requestArgs)
		{
            return new BleConnectionFailedPage(requestArgs);
        }

        /// <summary>
        /// The bool and the name are forwarded positionally, with no check on either.
        /// </summary>
        public static DeepLinkConnectionFailedPopupPage CreateDeepLinkConnectionFailedPopupPage(bool duplicateFound, string deviceName)
        {
            return new DeepLinkConnectionFailedPopupPage(duplicateFound, deviceName);
        }

		/// <summary>
		/// DeviceNavigationRequestArgs is passed whole, so the device page reads what it needs from
		/// the request args.
		/// </summary>
		public static DevicePage CreateDevicePage(DeviceNavigationRequestArgs args)
		{
			return new DevicePage(args);
		}

		public static DeviceLightGroupsPage CreateDeviceLightGroupPage()
		{
			return new DeviceLightGroupsPage();
		}

		/// <summary>
		/// The index is forwarded unchanged and is not range-checked here.
		/// </summary>
		public static DeviceLightGroupColorPickerPage CreateDeviceLightGroupColorPickerPage(int index)
		{
			return new DeviceLightGroupColorPickerPage(index);
		}

		public static DeviceBlindGroupsPage CreateDeviceBlindGroupPage()
		{
			return new DeviceBlindGroupsPage();
		}

		/// <summary>
		/// The scene id is forwarded without validation.
		/// </summary>
		public static DeviceSceneDetailPage CreateDeviceSceneDetailPage(int sceneId)
		{
			return new DeviceSceneDetailPage(sceneId);
		}

		public static PreferenceListPage CreatePreferenceListPage()
		{
			return new PreferenceListPage();
		}

		public static PreferenceQuickAccessPopupPage CreatePreferenceQuickAccessPopupPage()
		{
			return new PreferenceQuickAccessPopupPage();
		}

		/// <summary>
		/// Takes the same id and isNewPreference pair as CreatePreferencePage.
		/// </summary>
		public static PreferenceNameChangePopupPage CreatePreferenceNameChangePopupPage(Guid id, bool isNewPreference)
		{
			return new PreferenceNameChangePopupPage(id, isNewPreference);
		}

        /// <summary>
        /// The modification sequence is passed as the same IEnumerable, so a lazily evaluated
        /// sequence is enumerated by the page, not here.
        /// </summary>
        public static PreferenceQuickAccessNameConfirmationPopupPage CreatePreferenceQuickAccessNameConfirmationPopupPage(string name, System.Collections.Generic.IEnumerable<TORMETO.ViewModel.Preferences.PreferenceListItemModificationViewModel> preferenceModifications)
        {
            return new PreferenceQuickAccessNameConfirmationPopupPage(name, preferenceModifications);
        }

        public static PreferenceDeletePopupPage CreatePreferenceDeletePopupPage(Guid id)
        {
            return new PreferenceDeletePopupPage(id);
		}

		/// <summary>
		/// The id and isNewPreference pair matches CreatePreferenceNameChangePopupPage.
		/// </summary>
		public static PreferencePage CreatePreferencePage(Guid id, bool isNewPreference)
		{
			return new PreferencePage(id, isNewPreference);
		}

		public static SettingsPage CreateSettingsPage()
		{
			return new SettingsPage();
		}

		public static AboutPage CreateAboutPage()
		{
			return new AboutPage();
		}

		public static TemperatureUnitSelectorPage CreateTemperatureUnitSelectorPage()
		{
			return new TemperatureUnitSelectorPage();
		}

		public static AppColorThemeSelectorPage CreateAppColorThemeSelectorPage()
		{
			return new AppColorThemeSelectorPage();
		}

		public static AutoConnectionSelectorPage CreateAutoConnectionSelectorPage()
		{
			return new AutoConnectionSelectorPage();
		}

        public static AnalyticsPreferencePage CreateAnalyticsPreferencePage()
        {
			return new AnalyticsPreferencePage();
        }
    }
}
