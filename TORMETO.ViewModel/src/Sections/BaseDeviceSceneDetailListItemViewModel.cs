/*
 * Base for scene-detail list rows. It records the device section a row belongs to and, when the
 * row is built from a scene detail, that detail's change type.
 */
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Sections
{
    public abstract class BaseDeviceSceneDetailListItemViewModel : BaseViewModel
    {
        protected const string AUTO_TEXT_KEY = "scene_detail_auto_text";

        public DeviceSectionEnum Section { get; }

        /// <summary>
        /// Only the scene-detail constructor sets this; rows built from a bare section keep the
        /// enum's default value.
        /// </summary>
        public SceneChangeTypeEnum ChangeType { get; }

        protected BaseDeviceSceneDetailListItemViewModel(DeviceSectionEnum section)
        {
            Section = section;
        }

        protected BaseDeviceSceneDetailListItemViewModel(IDeviceSceneDetail sceneDetail) : this(sceneDetail.Section)
        {
            ChangeType = sceneDetail.ChangeType;
        }
    }
}
