/*
 * Holds one action's active flag, which is read-only once constructed.
 */
namespace TORMETO.Model.Ble.Unitouch.Responses.Data
{
    public class ActionLiveData
    {
        public bool IsActive { get; }

        public ActionLiveData(bool isActive)
        {
            IsActive = isActive;
        }
    }
}
