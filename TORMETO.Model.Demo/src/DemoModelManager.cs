/*
 * Process-wide singleton holding the demo access points and the currently connected demo device.
 * Scenes read that device when they toggle.
 */
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Shared;

namespace TORMETO.Model.Demo
{
  public class DemoModelManager : ObservableObject
  {
    #region Singleton

    public static DemoModelManager Instance
    {
      get
      {
        // Double-checked locking: the lock is taken only while no instance exists, and the second
        // check keeps two racing threads from both creating one.
        if (_instance == null)
        {
          lock (_syncLock)
          {
            if (_instance == null)
              _instance = new DemoModelManager();
          }
        }
        return _instance;
      }
    }

    #endregion
    // Singleton Instance related
    private static DemoModelManager _instance = null;
    private static object _syncLock = new object();

    private DemoModelManager()
    {
      // The access points are built once, when the singleton is first created.
      AccessPoints = new ObservableRangeCollection<IAccessPointModel>(DemoDeviceFactory.CreateDemoAccessPoints());
    }

    public ObservableRangeCollection<IAccessPointModel> AccessPoints { get; }

    #region Connection

    /// <summary>
    /// Set only inside this assembly. It stays null until a device is assigned, and scene toggling
    /// treats null as having no scenes.
    /// </summary>
    internal DemoDeviceModel DemoConnectedDevice { get; set; }
    #endregion
  }
}
