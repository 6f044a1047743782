/*
 * Holds one blind group's settings within a scene: group index, optional level and rotation, auto
 * mode and the blind configuration. All setters are internal, and every value except
 * BlindConfiguration goes through the base class's SetProperty.
 */
using TORMETO.Model.Shared.Interfaces.Sections;

using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.Models
{
  public class UnitouchDeviceSceneDetailBlinds : TORMETO.Model.Shared.DeviceSceneDetailBase, IDeviceSceneDetailBlinds
  {   
    public BlindConfigurationEnum BlindConfiguration { get; internal set; }

    public int GroupIndex
    {
      get => _groupIndex;
      internal set => SetProperty(ref _groupIndex, value);
    }
    private int _groupIndex;

    /// <summary>
    /// Level and rotation are nullable, so either one can stay unset.
    /// </summary>
    public int? BlindLevel
    {
      get => _blindLevel;
      internal set => SetProperty(ref _blindLevel, value);
    }
    private int? _blindLevel;

    public int? BlindRotation
    {
      get => _blindRotation;
      internal set => SetProperty(ref _blindRotation, value);
    }
    private int? _blindRotation;

    public AutoModeEnum AutoMode
    {
      get => _autoMode;
      internal set => SetProperty(ref _autoMode, value);
    }
    private AutoModeEnum _autoMode;
  }
}
