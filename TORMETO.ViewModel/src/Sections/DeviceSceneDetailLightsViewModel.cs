/*
 * Turns one scene entry's light settings into display values. The constructor copies the entry's
 * values once, so later changes to that entry do not show here. GroupName, by contrast, looks the
 * group up on the connected device each time it is read.
 */
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;
using System.Linq;

namespace TORMETO.ViewModel.Sections
{
    /// <summary>
    /// Shows one light group's intensity and colour in a saved scene; a group without dimming
    /// shows on or off.
    /// </summary>
    public class DeviceSceneDetailLightsViewModel : BaseDeviceSceneDetailListItemViewModel
    {
        private const string ON_TEXT_KEY = "scene_detail_on_text";
        private const string OFF_TEXT_KEY = "scene_detail_off_text";

        private readonly int _groupIndex;
        private readonly bool _hasDimSupport;
        private readonly int? _lightIntensity;
        private readonly AutoModeEnum _autoMode;

        /// <summary>
        /// First throws if no group on the connected device has this index, and a null
        /// ConnectedDevice throws as well.
        /// </summary>
        public string GroupName => ModelManager.Instance.ConnectedDevice.LightGroups.First(lg => lg.Index == _groupIndex).Name;

        public string LightIntensity
        {
            get
            {
                // Auto mode is checked first, so its text wins over any stored intensity. With no
                // intensity at all, the text is empty.
                if (_autoMode == AutoModeEnum.Auto)
                    return LocalizationService.LocalizeKey(AUTO_TEXT_KEY);
                if (!_lightIntensity.HasValue)
                    return "";
                // A dimmable group at 40 shows "40%". A non-dimmable group shows the on text for
                // 40 and the off text for 0.
                return _hasDimSupport ? $"{_lightIntensity}%" : LocalizationService.LocalizeKey(_lightIntensity > 0 ? ON_TEXT_KEY : OFF_TEXT_KEY);
            }
        }

        public System.Drawing.Color? LightColor { get; }

        public DeviceSceneDetailLightsViewModel(IDeviceSceneDetailLights sceneDetailLights)
            : base(sceneDetailLights)
        {
            _groupIndex = sceneDetailLights.GroupIndex;
            _hasDimSupport = sceneDetailLights.HasDimSupport;
            _lightIntensity = sceneDetailLights.LightIntensity;
            _autoMode = sceneDetailLights.AutoMode;
            LightColor = sceneDetailLights.LightColor;
        }
    }
}
