/*
 * Auto-connection choices kept by PersistenceManager; Disabled (0) is the stored default.
 */
namespace TORMETO.Shared.Enums
{
    public enum AutoConnectionEnum
    {
        Disabled = 0,
        FirstDeviceFound = 1,
        SingleDeviceOnly = 2,
    }
}
