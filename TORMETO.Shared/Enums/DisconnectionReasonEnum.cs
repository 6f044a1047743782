/*
 * Why a connection ended, carried by DisconnectionEventArgs; no value has an explicit number, so
 * Unspecified is 0 and the default.
 */
namespace TORMETO.Shared.Enums
{
    public enum DisconnectionReasonEnum
    {
        Unspecified,
        Unknown,
        Unforeseen,
        ConnectionFailed,
        AuthenticationFailed,
        DeviceNotSupported,
        DeviceNotFound,
        Canceled,
        Transferred,
        BluetoothNotAvaliable,
        UserDisconnect,
        ApplicationClosed,
        WrongTvVersion,
    }
}
