/*
 * Blind model that adds a group index, name and enabled flag.
 */
namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceBlindGroupModel : IDeviceBlindModel
    {
        int Index { get; }
        string Name { get; }
        bool IsEnabled { get; }
    }
}
