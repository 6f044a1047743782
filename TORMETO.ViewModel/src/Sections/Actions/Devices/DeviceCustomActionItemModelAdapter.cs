/*
 * Resolves which custom action of the connected device an adapter stands for, picking the one
 * whose Index equals the adapter's GroupIndex.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;

namespace TORMETO.ViewModel.Sections.Actions.Devices
{
    public class DeviceCustomActionItemModelAdapter : BaseDeviceSectionGroupModelAdapter<IDeviceCustomActionModel>
    {
        public DeviceCustomActionItemModelAdapter(int groupIndex, PropertyChangedEventHandler modelPropertyChangedEventHandler, Action<IDeviceCustomActionModel> refreshAction) 
            : base(groupIndex, modelPropertyChangedEventHandler, refreshAction)
        {
        }

        public override IDeviceCustomActionModel GetModel()
        {
            var model = ModelManager.Instance.ConnectedDevice;

            // Yields null when no device is connected; First throws InvalidOperationException if
            // no action has a matching Index.
            return model?.CustomActions.First(ca=>ca.Index == GroupIndex);
        }
    }
}
