/*
 * An abstract base for one section's part of a device scene. It stores which device section the
 * detail belongs to and what kind of scene change it carries. Both setters go through the
 * inherited ObservableObject.SetProperty rather than assigning the field directly.
 */
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared
{
    public abstract class DeviceSceneDetailBase : ObservableObject, IDeviceSceneDetail
    {
        #region Properties

        private DeviceSectionEnum _section;
        public DeviceSectionEnum Section
        {
            get => _section;
            set => SetProperty(ref _section, value);
        }

        private SceneChangeTypeEnum _changeType;
        public SceneChangeTypeEnum ChangeType
        {
            get => _changeType;
            set => SetProperty(ref _changeType, value);
        }

        #endregion Properties
    }
}
