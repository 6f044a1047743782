using System;
using System.Collections.Generic;

using TORMETO.Model.Shared.Interfaces.Sections;

using TORMETO.Shared;

namespace TORMETO.Model.Ble.Unitouch.Models
{
  /// <summary>
  /// One scene on the panel. The active flag and the detail list pass the expensive-property flag
  /// to SetProperty, so changing them costs more than a plain property change.
  /// </summary>
  public class UnitouchDeviceSceneModel : ObservableObject, IDeviceSceneModel
  {
    public int Id { get; internal set; }

    public int Index { get; internal set; }

    public string Name
    {
      get => _name;
      internal set => SetProperty(ref _name, value);
    }
    private string _name;

    public bool IsActive
    {
      get => _isActive;
      internal set => SetProperty(ref _isActive, value, invokeExpensiveProperty: true);
    }
    private bool _isActive;

    /// <summary>
    /// Callers assign this themselves. Nothing in this class invokes it.
    /// </summary>
    public Action<Exception> WriteFailedCallback { get; set; }

    public IList<IDeviceSceneDetail> SceneDetails
    {
      get => _sceneDetails;
      internal set => SetProperty(ref _sceneDetails, value, invokeExpensiveProperty: true);
    }
    private IList<IDeviceSceneDetail> _sceneDetails;
  }
}
