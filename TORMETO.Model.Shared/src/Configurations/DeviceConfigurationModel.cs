/*
 * Aggregates a device's whole configuration under a Revision number and Name. It holds one
 * settings object each for temperature, lights, fan and blinds, lists of per-group light and blind
 * settings and custom actions, and an ordered list of device sections. Only OrderedDeviceSections
 * is initialised, to an empty list, so callers can add to it right away; every other reference
 * stays null until a caller sets it.
 */
using System.Collections.Generic;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Configurations
{
    public class DeviceConfigurationModel : IDeviceConfigurationModel
    {
		public int Revision { get; set; }

        public string Name { get; set; }

        public ITemperatureConfigurationModel TemperatureConfiguration { get; set; }

        public ILightConfigurationModel LightConfiguration { get; set; }

        public IList<ILightGroupConfigurationModel> LightGroupConfigurations { get; set; }

        public IFanConfigurationModel FanConfiguration { get; set; }

        public IBlindConfigurationModel BlindConfiguration { get; set; }

        public IList<IBlindGroupConfigurationModel> BlindGroupConfigurations { get; set; }

        public IList<ICustomActionConfigurationModel> CustomActionConfigurations { get; set; }

        public IList<DeviceSectionEnum> OrderedDeviceSections { get; set; } = new List<DeviceSectionEnum>();
    }
}
