/*
 * Header for the blinds part of a scene detail, showing the themed blinds icon and a group count.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceSceneDetailBlindsHeaderViewModel : DeviceSceneDetailHeaderBaseViewModel
    {
        public override string HeaderImage { get; }

        public override string HeaderValue { get; }

        public DeviceSceneDetailBlindsHeaderViewModel(int itemCount) : base(DeviceSectionEnum.Blinds)
        {
            HeaderImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey("ic_device_strip_menu_blinds");
            // With itemCount 3 this gives "3/8 " followed by the localized groups text; the 8 is
            // fixed.
            HeaderValue = $"{itemCount}/8 {LocalizationService.LocalizeKey(GROUPS_TEXT_KEY)}";
        }
    }
}
