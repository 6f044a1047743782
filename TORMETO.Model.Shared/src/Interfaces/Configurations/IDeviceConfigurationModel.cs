/*
 * Holds the settable configuration for a whole device: its revision, name and section order, plus
 * settings for temperature, lights, fan and blinds. Light groups, blind groups and custom actions
 * are lists, so each can hold several entries.
 */
using System.Collections.Generic;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Configurations
{
    public interface IDeviceConfigurationModel
    {
        int Revision { get; set; }
        string Name { get; set; }

        IList<DeviceSectionEnum> OrderedDeviceSections { get; set; }

        ITemperatureConfigurationModel TemperatureConfiguration { get; set; }
        ILightConfigurationModel LightConfiguration { get; set; }
        IList<ILightGroupConfigurationModel> LightGroupConfigurations { get; set; }
        
        IFanConfigurationModel FanConfiguration { get; set; }

        IBlindConfigurationModel BlindConfiguration { get; set; }
        IList<IBlindGroupConfigurationModel> BlindGroupConfigurations { get; set; }

        IList<ICustomActionConfigurationModel> CustomActionConfigurations { get; set; }
    }
}
