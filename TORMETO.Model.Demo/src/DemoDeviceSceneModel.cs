/*
 * Models one demo scene whose activation is exclusive among the connected demo device's scenes.
 * ToggleSceneAsync reads the device from the DemoModelManager singleton, turns off every other
 * active scene, and then flips this scene's own IsActive.
 */
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TORMETO.Model.Demo
{
  /// <summary>A scene in a building control system. It's responsible for recalling a state within a room.</summary>
  public class DemoDeviceSceneModel : ObservableObject, IDeviceSceneModel
  {
    // Backing Fields
    private string _name;
    private bool _isActive;
    private IList<IDeviceSceneDetail> _sceneDetails;

    #region IDeviceSceneModel

    /// <inheritdoc/>
    public int Id { get;  internal set; }
    /// <inheritdoc/>
    public int Index { get; internal set; }
    /// <inheritdoc/>
    public string Name
    {
      get { return _name; }
      internal set { SetProperty(ref _name, value); }
    }
    /// <inheritdoc/>
    public bool IsActive
    {
      get { return _isActive; }
      internal set { SetProperty(ref _isActive, value); }
    }
    /// <inheritdoc/>
    public IList<IDeviceSceneDetail> SceneDetails
    {
      get { return _sceneDetails; }
      internal set { SetProperty(ref _sceneDetails, value); }
    }

    /// <inheritdoc/>
    public async Task ToggleSceneAsync(CancellationToken token = default)
    {
      await Task.Run(() =>
      {
        // Other scenes are matched by Index, not Id. When no device is connected or it has no
        // scenes, the empty sequence means nothing is turned off. The cast requires every scene in
        // that list to be a DemoDeviceSceneModel.
        foreach (var scene in DemoModelManager.Instance.DemoConnectedDevice?.Scenes?.Where(s => s.Index != Index && s.IsActive) ?? Enumerable.Empty<IDeviceSceneModel>())
          ((DemoDeviceSceneModel)scene).IsActive = false;

        // Runs after the others are cleared. Toggling an already active scene turns it off and
        // leaves no scene active. Example: scene 0 is active and scene 2 is toggled, so scene 0
        // becomes inactive and scene 2 active.
        IsActive = !IsActive;
      });
      
    }
    
    #endregion
  }
}
