/*
 * Holds a fan's scene detail: a speed and an auto mode, both with internal setters that go through
 * the base class's SetProperty.
 */
using TORMETO.Model.Shared.Interfaces.Sections;

using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.Models
{
  public class UnitouchDeviceSceneDetailFan : TORMETO.Model.Shared.DeviceSceneDetailBase, IDeviceSceneDetailFan
  {
    public int FanSpeed
    {
      get => _fanSpeed;
      internal set => SetProperty(ref _fanSpeed, value);
    }
    private int _fanSpeed;

    public AutoModeEnum AutoMode
    {
      get => _autoMode;
      internal set => SetProperty(ref _autoMode, value);
    }
    private AutoModeEnum _autoMode;
  }
}
