/*
 * Exception types that let catchers tell the app's failures apart by type. Most carry no data.
 * ReadLiveDataException, ReadAdvertisementException and AppCenterCrashAttachmentException wrap an
 * inner exception and reuse its message. Four carry a settable property that the thrower fills in.
 */
using System;

namespace TORMETO.Shared.Exceptions
{
    // The app's own failures. BleCharacteristicNotFoundException belongs to the BLE library.

    public class WriteFailedException : Exception
    {
    }

    public class ReadFailedException : Exception
    {
    }

    public class ReadLiveDataException : Exception
    {
        /// <summary>
        /// The base call reads innerException.Message first, so a null inner exception throws
        /// NullReferenceException before this exception exists.
        /// </summary>
        public ReadLiveDataException(Exception innerException) : base(innerException.Message, innerException) { }
    }

    public class ReadAdvertisementException : Exception
    {
        public ReadAdvertisementException(Exception innerException) : base(innerException.Message, innerException) { }
    }

    public class MissingConfigurationEntityException : Exception
    {
    }

    public class NoDeviceConfigurationEntityException : Exception
    {
        /// <summary>
        /// Settable after construction, so it is Guid.Empty unless the thrower assigns it.
        /// </summary>
        public Guid Id { get; set; }
    }

    public class ConnectionFailedException : Exception
    {
        /// <summary>
        /// False unless the thrower sets it, so a plain throw reads as a non-authentication
        /// failure.
        /// </summary>
        public bool AuthenticationFailed { get; set; }
    }

    /// <summary>
    /// IPasscodeService.GetPasscodeAsync throws this when the user cancels the prompt.
    /// </summary>
    public class PasscodeCanceledException : Exception
    {
    }

    public class SectionCreationFailedException : Exception
    {
    }

    public class DeepLinkDeviceNotFoundException : Exception
    {
    }

    public class DeepLinkDuplicateDeviceFoundException : Exception
    {
        public string DeviceName { get; set; }
    }

    public class AppCenterCrashAttachmentException : Exception
    {
        public AppCenterCrashAttachmentException(Exception innerException) : base(innerException.Message, innerException) { }

        /// <summary>
        /// Filled in separately; the message still comes from the inner exception.
        /// </summary>
        public string FilePath { get; set; }
    }
}
