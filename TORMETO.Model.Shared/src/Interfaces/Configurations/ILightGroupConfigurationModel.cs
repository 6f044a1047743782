/*
 * Read-only settings for one indexed light group: enabled flag, light configuration, auto support
 * and its MinCCT to MaxCCT bounds.
 */
using System;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Configurations
{
    public interface ILightGroupConfigurationModel
    {
        int Index { get; }
        bool IsEnabled { get; }
        string Name { get; }
        LightConfigurationEnum Configuration { get; }
        bool HasAuto { get; }

        int MinCCT { get; }
        int MaxCCT { get; }
    }
}
