/*
 * Global blinds view model for blinds without rotation, reporting BlindConfiguration as None.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Sections.Blinds.Devices.Global
{
    public class DeviceGlobalBlindsNoRotationSectionViewModel : BaseDeviceGlobalBlindsSectionViewModel
    {
        public override BlindConfigurationEnum BlindConfiguration => BlindConfigurationEnum.None;
    }
}
