/*
 * Builds the view model for the screen shown after a device connection fails. The constructor maps
 * the disconnection reason to one pair of localization keys and resolves them once into summary
 * and detail text. The retry command sends the user back to the connection screen for the same
 * device. All state is set in the constructor through get-only properties and is not changed
 * afterward.
 */
#region Using Directives

using System;
using Xamarin.Forms;
using TORMETO.Shared.Enums;
using TORMETO.ViewModel.Navigation.Request;

#endregion

namespace TORMETO.ViewModel
{
    /// <summary>
    /// Shows a localized reason for a failed device connection and offers to retry.
    /// </summary>
    public class DeviceConnectionFailedViewModel : BaseViewModel
    {
        /// <summary>
        /// Localization keys passed to LocalizationService.LocalizeKey; they must match entries in
        /// the localization resources.
        /// </summary>
        private const string SUMMARY_WRONG_PIN = "ble_connection_failed_explanation_summary_wrongpin_text";
        /// <summary>
        /// Keys come in summary and detail pairs with matching suffixes, and each constructor
        /// branch uses exactly one pair.
        /// </summary>
        private const string SUMMARY_UNSUPPORTED = "ble_connection_failed_explanation_summary_unsupported_text";
        private const string SUMMARY_CONNECTION_FAILED = "ble_connection_failed_explanation_summary_failed_text";
        private const string SUMMARY_TIMEOUT = "ble_connection_failed_explanation_summary_timeout_text";
        private const string DETAIL_WRONG_PIN = "ble_connection_failed_explanation_detail_wrongpin_text";
        private const string DETAIL_UNSUPPORTED = "ble_connection_failed_explanation_detail_unsupported_text";
        private const string DETAIL_CONNECTION_FAILED = "ble_connection_failed_explanation_detail_failed_text";
        private const string DETAIL_TIMEOUT = "ble_connection_failed_explanation_detail_timeout_text";

        #region Properties

        /// <summary>
        /// The id and name are kept so RetryCommand can rebuild the connection request for the same
        /// device.
        /// </summary>
        public Guid DeviceId { get; }
        public string DeviceName { get; }
        /// <summary>
        /// Both texts are resolved once in the constructor, so they stay fixed for the life of the
        /// view model.
        /// </summary>
        public string SummaryExplanation { get; }
        public string DetailExplanation { get; }

        /// <summary>
        /// Each read of the property builds a new Command instance.
        /// </summary>
        public Command RetryCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Retry reuses the stored id and name and asks for an immediate connection
                    // attempt.
                    NavigationService.Navigate(new DeviceConnectionNavigationRequest()
                    {
                        DeviceId = DeviceId,
                        DeviceName = DeviceName,
                        ShouldConnectImmediately = true
                    });
                });
            }
        }

        #endregion

        public DeviceConnectionFailedViewModel(Guid deviceId, string deviceName, DisconnectionReasonEnum disconnectionReason)
        {
            DeviceId = deviceId;
            DeviceName = deviceName;

            // Every branch, default included, assigns both texts, so summary and detail always
            // describe the same reason. For example, ConnectionFailed resolves
            // SUMMARY_CONNECTION_FAILED and DETAIL_CONNECTION_FAILED.
            switch (disconnectionReason)
            {
                case DisconnectionReasonEnum.AuthenticationFailed:
                    SummaryExplanation = LocalizationService.LocalizeKey(SUMMARY_WRONG_PIN);
                    DetailExplanation = LocalizationService.LocalizeKey(DETAIL_WRONG_PIN);
                    break;
                case DisconnectionReasonEnum.DeviceNotSupported:
                    SummaryExplanation = LocalizationService.LocalizeKey(SUMMARY_UNSUPPORTED);
                    DetailExplanation = LocalizationService.LocalizeKey(DETAIL_UNSUPPORTED);
                    break;
                case DisconnectionReasonEnum.ConnectionFailed:
                    SummaryExplanation = LocalizationService.LocalizeKey(SUMMARY_CONNECTION_FAILED);
                    DetailExplanation = LocalizationService.LocalizeKey(DETAIL_CONNECTION_FAILED);
                    break;
                // Any reason not listed above, including future enum values, is shown with the
                // timeout text.
                default:
                    SummaryExplanation = LocalizationService.LocalizeKey(SUMMARY_TIMEOUT);
                    DetailExplanation = LocalizationService.LocalizeKey(DETAIL_TIMEOUT);
                    break;
            }
        }
    }
}
