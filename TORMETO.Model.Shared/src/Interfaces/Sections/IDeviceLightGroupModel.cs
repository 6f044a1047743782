/*
 * Light model for one indexed, named group, adding a light configuration, MinCCT and MaxCCT
 * bounds, and a color changed through SetColorAsync.
 */
using TORMETO.Shared.Enums;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceLightGroupModel : IDeviceLightModel
    {
        int Index { get; }
        string Name { get; }
        bool IsEnabled { get; }
        LightConfigurationEnum LightConfiguration { get; }
        /// <summary>
        /// Nullable, so a group may report no color.
        /// </summary>
        Color? Color { get; }
        int MinCCT { get; }
        int MaxCCT { get; }

        Task SetColorAsync(Color color, CancellationToken cancellationToken);
    }
}
