/*
 * Scene section with id, index, name and active state; its one command is ToggleSceneAsync.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceSceneModel : ISectionModel
    {
        int Id { get; }
        int Index { get; }
        string Name { get; }
        bool IsActive { get; }
        /// <summary>
        /// Typed as the IDeviceSceneDetail base, so blind, fan, light and temperature entries share
        /// one list.
        /// </summary>
        IList<IDeviceSceneDetail> SceneDetails { get; }

        Task ToggleSceneAsync(CancellationToken token);
    }
}
