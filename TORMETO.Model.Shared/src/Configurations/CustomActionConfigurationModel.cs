/*
 * A plain settable record for one custom action of a device, carrying its Index, enabled flag and
 * Name, with no logic.
 */
using TORMETO.Model.Shared.Interfaces.Configurations;

namespace TORMETO.Model.Shared.Configurations
{
    public class CustomActionConfigurationModel : ICustomActionConfigurationModel
    {
        public int Index { get; set; }

        public bool IsEnabled { get; set; }

        public string Name { get; set; }
    }
}
