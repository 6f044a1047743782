/*
 * Turns scene details and device sections into rows for the scene detail list. The list calls the
 * item method once for each detail, the header method for each lighting or blinds group along with
 * that group's entry count, and the separator method before every group after the first. No state
 * is held here, so the calls can come in any order.
 */
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Sections
{
    public static class DeviceSceneDetailViewModelFactory
    {
        /// <summary>
        /// Returns null for a detail of any type not listed here.
        /// </summary>
        public static BaseDeviceSceneDetailListItemViewModel CreateItemViewModel(IDeviceSceneDetail sceneDetail)
        {
            BaseDeviceSceneDetailListItemViewModel vm = null;

            // The checks run in this order, so a detail that implements more than one of these
            // interfaces gets the first match: lighting, then temperature, fan and blinds.
            if (sceneDetail is IDeviceSceneDetailLights lightsDetail)
            {
                vm = new DeviceSceneDetailLightsViewModel(lightsDetail);
            }
            else if (sceneDetail is IDeviceSceneDetailTemperature temperatureSetpointDetail)
            {
                vm = new DeviceSceneDetailTemperatureViewModel(temperatureSetpointDetail);
            }
            else if (sceneDetail is IDeviceSceneDetailFan fanDetail)
            {
                vm = new DeviceSceneDetailFanViewModel(fanDetail);
            }
            else if (sceneDetail is IDeviceSceneDetailBlinds blindsDetail)
            {
                vm = new DeviceSceneDetailBlindsViewModel(blindsDetail);
            }

            return vm;
        }

        /// <summary>
        /// Returns null for any section other than lighting or blinds.
        /// </summary>
        public static BaseDeviceSceneDetailListItemViewModel CreateHeaderViewModel(DeviceSectionEnum section, int itemCount)
        {
            BaseDeviceSceneDetailListItemViewModel vm = null;
            switch (section)
            {
                case DeviceSectionEnum.Lights:
                    vm = new DeviceSceneDetailLightsHeaderViewModel(itemCount);
                    break;
                case DeviceSectionEnum.Blinds:
                    vm = new DeviceSceneDetailBlindsHeaderViewModel(itemCount);
                    break;
            }

            return vm;
        }

        public static BaseDeviceSceneDetailListItemViewModel CreateSeparatorViewModel()
        {
            // Each call builds a new separator, so every gap in the list holds its own item.
            return new DeviceSceneDetailSeparatorViewModel();
        }
    }
}
