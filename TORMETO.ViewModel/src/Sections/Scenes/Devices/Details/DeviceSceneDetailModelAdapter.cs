/*
 * Adapter that finds one scene of the connected device by the id fixed at construction; it passes
 * the change handler and refresh callback straight to the base adapter.
 */
using System;
using System.ComponentModel;
using System.Linq;

using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;

namespace TORMETO.ViewModel.Sections.Scenes.Devices.Details
{
    public class DeviceSceneDetailModelAdapter : BaseDeviceSectionModelAdapter<IDeviceSceneModel>
    {
        private readonly int _sceneId;

        public DeviceSceneDetailModelAdapter(int sceneId, PropertyChangedEventHandler modelPropertyChangedEventHandler, Action<IDeviceSceneModel> refreshAction) : base(modelPropertyChangedEventHandler, refreshAction)
        {
            _sceneId = sceneId;
        }

        /// <summary>
        /// Looks the scene up again on every call; First throws InvalidOperationException when no
        /// scene has that id, so the scene must exist whenever this runs.
        /// </summary>
        public override IDeviceSceneModel GetModel() => ModelManager.Instance.ConnectedDevice.Scenes.First(s => s.Id == _sceneId);
    }
}
