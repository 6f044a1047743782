/*
 * Base for scene entries, naming the device section and change type.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceSceneDetail : ISectionModel
    {
        DeviceSectionEnum Section { get; }
        SceneChangeTypeEnum ChangeType { get; }
    }
}
