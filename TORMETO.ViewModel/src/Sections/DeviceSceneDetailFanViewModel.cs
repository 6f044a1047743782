/*
 * Builds a header row for a fan scene detail. It pairs the fan icon with either the fan speed as a
 * percentage or the localized auto text.
 */
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceSceneDetailFanViewModel : DeviceSceneDetailHeaderBaseViewModel
    {
        public override string HeaderImage { get; }
        public override string HeaderValue { get; }

        public DeviceSceneDetailFanViewModel(IDeviceSceneDetailFan sceneDetailFan)
            : base(sceneDetailFan)
        {
            this.HeaderImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey("ic_device_strip_menu_fan");
            // For example, a speed of 60 outside auto mode reads "60%"; in auto mode the speed is
            // ignored.
            this.HeaderValue = sceneDetailFan.AutoMode != AutoModeEnum.Auto ? $"{sceneDetailFan.FanSpeed}%" : LocalizationService.LocalizeKey(AUTO_TEXT_KEY);
        }
    }
}
