/*
 * Adapter that gives the base adapter the connected device's temperature model, for use by the
 * device temperature view models.
 */
using System;
using System.ComponentModel;

using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;

namespace TORMETO.ViewModel.Sections.Temperature.Devices
{
    public class DeviceTemperatureModelAdapter : BaseDeviceSectionModelAdapter<IDeviceTemperatureModel>
    {
        public DeviceTemperatureModelAdapter(PropertyChangedEventHandler modelPropertyChangedEventHandler, Action<IDeviceTemperatureModel> refreshAction) : base(modelPropertyChangedEventHandler, refreshAction) { }

        /// <summary>
        /// Returns null instead of throwing when no device is connected; the base temperature view
        /// model constructor checks for that null.
        /// </summary>
        public override IDeviceTemperatureModel GetModel() => ModelManager.Instance.ConnectedDevice?.Temperature;
    }
}
