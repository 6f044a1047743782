/*
 * Holds one light group's part of a demo scene: its group index, an optional intensity and colour,
 * the auto mode and whether dimming is supported. The values are set only from inside this
 * assembly, and each property with a backing field is written through the base class's
 * SetProperty.
 */
using TORMETO.Model.Shared;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;
using System.Drawing;

namespace TORMETO.Model.Demo
{
  public class DemoDeviceSceneDetailLights : DeviceSceneDetailBase, IDeviceSceneDetailLights
  {
    // Backing Fields
    private int _groupIndex;
    /// <summary>
    /// Nullable, so a scene detail can carry no intensity at all.
    /// </summary>
    private int? _lightIntensity;
    private Color? _lightColor;
    private AutoModeEnum _autoMode;

    #region IDeviceSceneDetailLights

    /// <inheritdoc/>
    public bool HasDimSupport { get; internal set; }
    /// <inheritdoc/>
    public int GroupIndex
    {
      get { return _groupIndex; }
      // HasDimSupport has no backing field and is assigned directly, so it does not go through
      // SetProperty like the other properties.
      internal set { SetProperty(ref _groupIndex, value); }
    }
    /// <inheritdoc/>
    public int? LightIntensity
    {
      get { return _lightIntensity; }
      internal set { SetProperty(ref _lightIntensity, value); }
    }
    /// <inheritdoc/>
    public Color? LightColor
    {
      get { return _lightColor; }
      internal set { SetProperty(ref _lightColor, value); }
    }
    /// <inheritdoc/>
    public AutoModeEnum AutoMode
    {
      get { return _autoMode; }
      internal set { SetProperty(ref _autoMode, value); }
    }
    
    #endregion
  }
}
