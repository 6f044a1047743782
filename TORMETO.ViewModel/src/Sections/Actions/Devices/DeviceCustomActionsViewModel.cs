/*
 * Builds one item view model per custom action of a device. Returns null for a null device, and
 * Select is deferred, so items are created anew on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using TORMETO.Model.Shared.Logging;

namespace TORMETO.ViewModel.Sections.Actions.Devices
{
    public class DeviceCustomActionsViewModel : BaseSectionListViewModel<DeviceCustomActionItemViewModel>
    {
        protected override IEnumerable<DeviceCustomActionItemViewModel> CreateItemViewModels(TORMETO.Model.Shared.Interfaces.IDeviceModel deviceModel)
        {
            return deviceModel?.CustomActions.Select(ca => new DeviceCustomActionItemViewModel(ca));
        }
    }
}
