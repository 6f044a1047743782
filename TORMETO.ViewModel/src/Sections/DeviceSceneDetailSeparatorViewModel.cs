/*
 * Blank divider row placed between section groups; it belongs to no section.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceSceneDetailSeparatorViewModel : BaseDeviceSceneDetailListItemViewModel
    {
        public DeviceSceneDetailSeparatorViewModel() : base(DeviceSectionEnum.Unspecified) { }
    }
}
