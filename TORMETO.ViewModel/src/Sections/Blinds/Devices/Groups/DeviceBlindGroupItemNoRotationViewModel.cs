/*
 * Blind group view model with no rotation handling. Its constructor only loads level and
 * level-auto state through the base Refresh.
 */
using TORMETO.Model.Shared.Interfaces.Sections;

namespace TORMETO.ViewModel.Sections.Blinds.Devices.Groups
{
    public sealed class DeviceBlindGroupItemNoRotationViewModel : BaseDeviceBlindGroupItemViewModel
    {
        #region Constructor

        public DeviceBlindGroupItemNoRotationViewModel(IDeviceBlindGroupModel blindGroupModel) : base(blindGroupModel)
        {
            Refresh(blindGroupModel);
        }
        #endregion Constructor
    }
}
