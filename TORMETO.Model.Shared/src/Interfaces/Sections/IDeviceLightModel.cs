/*
 * Base light contract extended by the group and global light models: intensity and auto mode are
 * read-only and change through async setters or the raise and lower commands.
 */
using TORMETO.Shared.Enums;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceLightModel : ISectionModel
    {
        int Intensity { get; }
        AutoModeEnum Auto { get; }

        Task SetIntensityAsync(int intensitySetpoint, CancellationToken cancellationToken);
        Task ApplyRaiseAsync(CancellationToken cancellationToken);
        Task ApplyLowerAsync(CancellationToken cancellationToken);
        Task SetAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken);
    }
}
