/*
 * Read-only settings for one indexed custom action: enabled flag and name.
 */
using System;

namespace TORMETO.Model.Shared.Interfaces.Configurations
{
    public interface ICustomActionConfigurationModel
    {
        int Index { get; }
        bool IsEnabled { get; }
        string Name { get; }
    }
}
