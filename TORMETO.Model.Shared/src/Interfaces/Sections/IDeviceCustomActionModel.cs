/*
 * Section for one indexed, named action with an enabled flag and an active state set through
 * SetActiveAsync.
 */
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceCustomActionModel : ISectionModel
    {
        int Index { get; }
        string Name { get; }
        bool IsEnabled { get; }
        bool IsActive { get; }

        Task SetActiveAsync(bool isActive, CancellationToken cancellationToken);
    }
}
