/*
 * Adapter that finds a blind group on the connected device by its index. GetModel returns null
 * when no device is connected.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;

namespace TORMETO.ViewModel.Sections.Blinds.Devices.Groups
{
    public class DeviceBlindGroupItemModelAdapter : BaseDeviceSectionGroupModelAdapter<IDeviceBlindGroupModel>
    {
        #region Constructor

        public DeviceBlindGroupItemModelAdapter(int groupIndex, PropertyChangedEventHandler modelPropertyChangedEventHandler, Action<IDeviceBlindGroupModel> refreshAction) : base(groupIndex, modelPropertyChangedEventHandler, refreshAction) { }
        #endregion Constructor

        #region Public Methods

        public override IDeviceBlindGroupModel GetModel()
        {
            // First throws InvalidOperationException if no group has GroupIndex. Only the device
            // itself is null-checked.
            return ModelManager.Instance.ConnectedDevice?.BlindGroups.First(bg => bg.Index == GroupIndex);
        }
        #endregion Public Methods
    }
}
