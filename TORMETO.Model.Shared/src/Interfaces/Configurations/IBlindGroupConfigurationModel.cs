/*
 * Read-only settings for one indexed blind group, including whether it is enabled and whether it
 * supports auto.
 */
using System;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Interfaces.Configurations
{
    public interface IBlindGroupConfigurationModel
    {
        int Index { get; }
        bool IsEnabled { get; }
        string Name { get; }
        BlindConfigurationEnum BlindConfiguration { get; }
        bool HasAuto { get; }
    }
}
