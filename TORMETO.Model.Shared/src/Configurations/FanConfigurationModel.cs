/*
 * A plain settable record of a device's fan settings: a StepCount and a HasAuto flag.
 */
using TORMETO.Model.Shared.Interfaces.Configurations;

namespace TORMETO.Model.Shared.Configurations
{
    public class FanConfigurationModel : IFanConfigurationModel
    {
        public int StepCount { get; set; }

        public bool HasAuto { get; set; }
    }
}
