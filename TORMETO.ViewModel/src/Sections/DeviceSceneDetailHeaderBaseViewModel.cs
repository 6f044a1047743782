/*
 * Abstract base for scene-detail rows that show an image and a value. It can be tied either to a
 * section directly or to a scene detail. It also holds the constants its subclasses use to build
 * header text.
 */
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Sections
{
    public abstract class DeviceSceneDetailHeaderBaseViewModel : BaseDeviceSceneDetailListItemViewModel
    {
        /// <summary>
        /// Used by the lights header as the fixed denominator of its "count/max" text.
        /// </summary>
        protected const int MAX_NB_ITEMS = 8;

        protected const string GROUPS_TEXT_KEY = "scene_detail_groups_text";

        public abstract string HeaderImage { get; }
        public abstract string HeaderValue { get; }

        protected DeviceSceneDetailHeaderBaseViewModel(DeviceSectionEnum section)
            : base(section)
        {
        }

        protected DeviceSceneDetailHeaderBaseViewModel(IDeviceSceneDetail sceneDetail)
            : base(sceneDetail)
        {
        }
    }
}
