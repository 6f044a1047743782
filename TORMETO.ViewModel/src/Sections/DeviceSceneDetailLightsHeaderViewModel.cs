/*
 * Builds the header row above a scene's light items. It shows the lights icon and how many light
 * groups the scene contains out of the fixed maximum.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceSceneDetailLightsHeaderViewModel : DeviceSceneDetailHeaderBaseViewModel
    {
        public override string HeaderImage { get; }
        public override string HeaderValue { get; }

        public DeviceSceneDetailLightsHeaderViewModel(int itemCount)
            : base(DeviceSectionEnum.Lights)
        {
            this.HeaderImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey("ic_device_strip_menu_lights");
            // For example, an itemCount of 3 gives "3/8 " followed by the localized groups text.
            this.HeaderValue = $"{itemCount}/{MAX_NB_ITEMS} {LocalizationService.LocalizeKey(GROUPS_TEXT_KEY)}";
        }
    }
}
