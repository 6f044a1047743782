/*
 * Blind section contract: level, rotation and their auto modes are read-only, and change only
 * through async commands that each take a CancellationToken, including raise and lower.
 * IDeviceBlindGroupModel and IDeviceGlobalBlindsModel extend it.
 */
using TORMETO.Shared.Enums;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Shared.Interfaces.Sections
{
    public interface IDeviceBlindModel : ISectionModel
    {
        int Level { get; }
        int Rotation { get; }
        AutoModeEnum LevelAuto { get; }
        AutoModeEnum RotationAuto { get; }
        BlindConfigurationEnum BlindConfiguration { get; }

        Task SetLevelAsync(int level, CancellationToken cancellationToken);
        Task SetLevelAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken);
        Task SetRotationAsync(int rotation, CancellationToken cancellationToken);
        Task SetRotationAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken);
        Task ApplyRaiseAsync(CancellationToken cancellationToken);
        Task ApplyLowerAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Takes one auto mode for both, unlike the separate level and rotation auto setters above.
        /// </summary>
        Task SetAllAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken);
    }
}
