/*
 * Holds one light group's scene detail: group index, optional intensity and System.Drawing color,
 * auto mode, and whether the group supports dimming. All setters are internal. HasDimSupport is a
 * plain property, while the others go through the base class's SetProperty.
 */
using System.Drawing;

using TORMETO.Model.Shared.Interfaces.Sections;

using TORMETO.Shared.Enums;

namespace TORMETO.Model.Ble.Unitouch.Models
{
  public class UnitouchDeviceSceneDetailLights : TORMETO.Model.Shared.DeviceSceneDetailBase, IDeviceSceneDetailLights
  {
    public bool HasDimSupport { get; internal set; }

    public int GroupIndex
    {
      get => _groupIndex;
      internal set => SetProperty(ref _groupIndex, value);
    }
    private int _groupIndex;

    public int? LightIntensity
    {
      get => _lightIntensity;
      internal set => SetProperty(ref _lightIntensity, value);
    }
    private int? _lightIntensity;

    public Color? LightColor
    {
      get => _lightColor;
      internal set => SetProperty(ref _lightColor, value);
    }
    private Color? _lightColor;

    public AutoModeEnum AutoMode
    {
      get => _autoMode;
      internal set => SetProperty(ref _autoMode, value);
    }
    private AutoModeEnum _autoMode;
  }
}
