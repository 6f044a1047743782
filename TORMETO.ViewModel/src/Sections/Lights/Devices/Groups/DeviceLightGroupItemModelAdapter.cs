/*
 * Gives the base group adapter the light group on the connected device whose Index equals
 * GroupIndex.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;

namespace TORMETO.ViewModel.Sections.Lights.Devices.Groups
{
    /// <summary>
    /// Adapter that resolves the light group model by index on the connected device.
    /// </summary>
    public class DeviceLightGroupItemModelAdapter : BaseDeviceSectionGroupModelAdapter<IDeviceLightGroupModel>
    {
        public DeviceLightGroupItemModelAdapter(int groupIndex, PropertyChangedEventHandler modelPropertyChangedEventHandler, Action<IDeviceLightGroupModel> refreshAction) : base(groupIndex, modelPropertyChangedEventHandler, refreshAction) { }

        public override IDeviceLightGroupModel GetModel()
        {
            // With no connected device this returns null; with a device but no group at that
            // index, First throws InvalidOperationException.
            return ModelManager.Instance.ConnectedDevice?.LightGroups.First(lg => lg.Index == GroupIndex);
        }
    }
}
