/*
 * Settings passed when navigating to a device: which device, whether a new page is created, and
 * the temperature, fan and blind modes carried along.
 */
using System;
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Navigation.Request.Args
{
    public class DeviceNavigationRequestArgs
    {
        public Guid DeviceId { get; set; }
        
        public bool ShouldCreateNewPage { get; set; }
        
        public bool TemperatureHasAmbient { get; set; }

        public TemperatureSetpointModeEnum TemperatureSetpointMode { get; set; }

        public FanModeEnum FanMode { get; set; }

        public BlindConfigurationEnum BlindMode { get; set; }
    }
}
