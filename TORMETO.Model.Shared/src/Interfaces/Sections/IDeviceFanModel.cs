/*
 * Fan section contract: speed and auto mode change through the two async setters, while Mode has
 * no setter here.
 */
using TORMETO.Shared.Enums;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceFanModel : ISectionModel
    {
        FanModeEnum Mode { get; }
        int Speed { get; }
        AutoModeEnum Auto { get; }

        Task SetFanSpeedAsync(int speed, CancellationToken cancellationToken);
        Task SetFanAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken);
    }
}
