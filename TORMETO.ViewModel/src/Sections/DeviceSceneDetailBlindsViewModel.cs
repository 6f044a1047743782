/*
 * Builds one scene-detail list row for a blind group. The constructor copies the level, rotation,
 * auto mode, configuration and group index from the scene detail, then snaps the rotation angle to
 * a step index in that configuration's angle table. The display properties read only this copied
 * state. The level text shows a percentage or the localized auto text. The rotation image and
 * automation id are looked up by the step index in tables picked by configuration. GroupName
 * instead looks up the connected device's blind group again on every read.
 */
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;
using System;
using System.Linq;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceSceneDetailBlindsViewModel : BaseDeviceSceneDetailListItemViewModel
    {
        private readonly BlindConfigurationEnum _blindType;
        private readonly int _groupIndex;
        private int? _blindLevel;
        private int? _blindRotation;
        private readonly AutoModeEnum _autoMode;

        /// <summary>
        /// Index into the rotation image and automation-id tables; it stays null in auto mode, with
        /// no rotation, or for a configuration other than the two retractable kinds.
        /// </summary>
        private int? _step;

        public string GroupName
        {
            get
            {
                // First throws if the connected device has no blind group with this index.
                IDeviceBlindGroupModel deviceBlindGroup = ModelManager.Instance.ConnectedDevice.BlindGroups.First(bg => bg.Index == _groupIndex);
                return deviceBlindGroup.Name;
            }
        }

        public string BlindLevel
        {
            get
            {
                // Auto mode always wins over the level. Otherwise a level of 40 reads "40%" and a
                // null level reads as an empty string.
                return _autoMode != AutoModeEnum.Auto ? (_blindLevel.HasValue ? $"{_blindLevel}%" : "") : LocalizationService.LocalizeKey(AUTO_TEXT_KEY);
            }
        }

        public string RotationImage
        {
            get
            {
                string imageSource = "";
                // When no step was computed, both the image key and the automation id come back
                // empty.
                if (_step.HasValue)
                    imageSource = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey(
                        _blindType == BlindConfigurationEnum.ShortRetractable ? BlindsHelper.ROTATION_FIVE_SELECTED_IMAGESOURCES[_step.Value]
                        : _blindType == BlindConfigurationEnum.LongRetractable ? BlindsHelper.ROTATION_FOUR_SELECTED_IMAGESOURCES[_step.Value]
                        : "");
                return imageSource;
            }
        }

        public string RotationAutomationId
        {
            get
            {
                string automationId = "";
                if (_step.HasValue)
                    automationId = _blindType == BlindConfigurationEnum.ShortRetractable ? BlindsHelper.ROTATION_FIVE_AUTOMATIONID_VALUES[_step.Value]
                        : _blindType == BlindConfigurationEnum.LongRetractable ? BlindsHelper.ROTATION_FOUR_AUTOMATIONID_VALUES[_step.Value]
                        : "";
                return automationId;
            }
        }

        public DeviceSceneDetailBlindsViewModel(IDeviceSceneDetailBlinds sceneDetailBlinds)
            : base(sceneDetailBlinds)
        {
            _blindType = sceneDetailBlinds.BlindConfiguration;
            _groupIndex = sceneDetailBlinds.GroupIndex;
            _blindLevel = sceneDetailBlinds.BlindLevel;
            _blindRotation = sceneDetailBlinds.BlindRotation;
            _autoMode = sceneDetailBlinds.AutoMode;

            CalculateBlindRotationStep();
        }

        /// <summary>
        /// Picks the table entry nearest to the rotation and treats the table as ascending. For a
        /// table such as {0, 45, 90}, a rotation of 30 falls between 0 and 45; 30 is farther from 0
        /// than from 45, so the step is 1. Exact ties take the lower index. Values at or below the
        /// first entry map to 0, and values above the last entry map to the last index.
        /// </summary>
        private void CalculateBlindRotationStep()
        {
            // Get a step value for the angle to determine the image source.
            if (_autoMode != AutoModeEnum.Auto && _blindRotation != null)
            {
                // For other configurations steps is null, so the lifted comparison i < null is
                // false and the loop never runs.
                int[] steps = _blindType == BlindConfigurationEnum.ShortRetractable ? BlindsHelper.INFINITE_ANGLE_STEPS
                    : _blindType == BlindConfigurationEnum.LongRetractable ? BlindsHelper.POSITIVE_ANGLE_STEPS
                    : null;

                for (int i = 1; i < steps?.Length; i++)
                {
                    int firstValue = steps[i - 1];
                    int secondValue = steps[i];

                    if (_blindRotation <= firstValue)
                    {
                        _step = i - 1;
                        break;
                    }
                    else if (firstValue < _blindRotation && _blindRotation <= secondValue)
                    {
                        // Compares the distance to each bound; an equal distance keeps i - 1.
                        _step = _blindRotation - firstValue <= secondValue - _blindRotation ? i - 1 : i;
                        break;
                    }
                    else if (i == steps.Length - 1)
                    {
                        // Only reached on the last pair, once the rotation exceeds every entry.
                        _step = i;
                        break;
                    }
                }
            }
        }
    }
}
