/*
 * Builds one DeviceLightGroupItemViewModel for each entry in the device model's LightGroups.
 * Select yields them lazily, so the base class decides when they are created.
 */
using System.Linq;
using System.Collections.Generic;

using TORMETO.Model.Shared.Interfaces;

namespace TORMETO.ViewModel.Sections.Lights.Devices.Groups
{
    public class DeviceLightGroupsViewModel : BaseSectionGroupViewModel<DeviceLightGroupItemViewModel>
    {
        protected override IEnumerable<DeviceLightGroupItemViewModel> CreateItemViewModels(IDeviceModel deviceModel)
        {
            return deviceModel.LightGroups.Select(bg => new DeviceLightGroupItemViewModel(bg));
        }
    }
}
