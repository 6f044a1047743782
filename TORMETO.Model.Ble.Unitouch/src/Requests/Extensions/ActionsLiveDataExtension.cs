/*
 * Reads one custom action's state from a live-data buffer, at the offset LiveDataOffsetHelper
 * computes for that action index.
 */
using TORMETO.Model.Ble.Unitouch.Helper;
using TORMETO.Model.Shared.Extensions;

namespace TORMETO.Model.Ble.Unitouch.Requests.Extensions
{
    public static class ActionsLiveDataExtension
    {
        public static bool GetCustomActionState(this byte[] data, int index)
            => data.ParseLittleEndianDataToBool((int)LiveDataOffsetHelper.GetCustomActionStateOffset(index));
    }
}
