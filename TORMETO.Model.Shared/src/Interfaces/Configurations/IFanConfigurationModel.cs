/*
 * Read-only fan settings: how many steps it has and auto support.
 */
namespace TORMETO.Model.Shared.Interfaces.Configurations
{
    public interface IFanConfigurationModel
    {
        int StepCount { get; }
        bool HasAuto { get; }
    }
}
