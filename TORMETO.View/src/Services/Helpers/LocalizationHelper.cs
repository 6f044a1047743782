/*
 * Turns connection-failure outcomes into localized user-facing text by choosing a resource key and
 * passing it to LocalizationManager.Instance.Localize. One method is an extension on
 * DisconnectionReasonEnum, and the other builds the deep-link failure message.
 */
using TORMETO.Shared.Enums;
using TORMETO.View.Services.Managers;

namespace TORMETO.View.Services.Helpers
{
    public static class LocalizationHelper
    {
        private const string DEFAULT_MESSAGE_KEY = "ble_connectionlost_popup_message";
        private const string CONNECTION_FAILED_MESSAGE_KEY = "ble_connection_failed_popup_message";
        private const string CONNECTION_AUTH_FAILED_MESSAGE_KEY = "ble_connection_auth_failed_popup_message";
        private const string DEVICE_NOT_SUPPORTED_MESSAGE_KEY = "ble_connection_device_not_supported_popup_message";
        private const string DEEPLINK_DEVICE_NOT_FOUND_MESSAGE_KEY = "deeplink_connection_failed_message_not_found_label";
        private const string DEEPLINK_DUPLICATE_DEVICE_FOUND_MESSAGE_KEY = "deeplink_connection_failed_message_duplicate_label";

        public static string LocalizeDisconnectionReason(this DisconnectionReasonEnum reason)
        {
            // Any reason other than the three cases below keeps this connection-lost key as the
            // fallback message.
            var key = DEFAULT_MESSAGE_KEY;

            switch (reason)
            {
                case DisconnectionReasonEnum.ConnectionFailed:
                    key = CONNECTION_FAILED_MESSAGE_KEY;
                    break;

                case DisconnectionReasonEnum.AuthenticationFailed:
                    key = CONNECTION_AUTH_FAILED_MESSAGE_KEY;
                    break;

                case DisconnectionReasonEnum.DeviceNotSupported:
                    key = DEVICE_NOT_SUPPORTED_MESSAGE_KEY;
                    break;

            }

            // Only the chosen key varies; every branch is resolved through the same localization
            // manager.
            return LocalizationManager.Instance.Localize(key);
        }

        public static string LocalizeDeepLinkConnectionFailedMessage(
            bool duplicateFound,
            string deviceName)
        {
            string message;

            // A duplicate match needs the device name inserted into the localized text, while the
            // not-found message takes no arguments.
            if (duplicateFound)
                message = string.Format(
                    LocalizationManager.Instance.Localize(DEEPLINK_DUPLICATE_DEVICE_FOUND_MESSAGE_KEY),
                    deviceName);
            else
                message = LocalizationManager.Instance.Localize(DEEPLINK_DEVICE_NOT_FOUND_MESSAGE_KEY);

            return message;
        }
    }
}
