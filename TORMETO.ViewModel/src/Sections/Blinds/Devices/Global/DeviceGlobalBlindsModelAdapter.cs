/*
 * Supplies the connected device's global blinds model to a section view model, returning null when
 * no device is connected, and hands the handler and refresh action to the base adapter.
 */
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using System;
using System.ComponentModel;

namespace TORMETO.ViewModel.Sections.Blinds.Devices.Global
{
    public class DeviceGlobalBlindsModelAdapter : BaseDeviceSectionModelAdapter<IDeviceGlobalBlindsModel>
    {
        public DeviceGlobalBlindsModelAdapter(PropertyChangedEventHandler modelPropertyChangedEventHandler, Action<IDeviceGlobalBlindsModel> refreshAction)
            : base(modelPropertyChangedEventHandler, refreshAction)
        {
        }

        public override IDeviceGlobalBlindsModel GetModel()
        {
            return ModelManager.Instance.ConnectedDevice?.GlobalBlinds;
        }
    }
}
