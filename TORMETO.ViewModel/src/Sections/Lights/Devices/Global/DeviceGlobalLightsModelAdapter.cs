namespace TORMETO.ViewModel.Sections.Lights.Devices.Global
{
    using Model;
    using Model.Shared.Interfaces.Sections;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Represents the device global light model adapter class.
    /// </summary>
    public class DeviceGlobalLightsModelAdapter : BaseDeviceSectionModelAdapter<IDeviceGlobalLightsModel>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceGlobalLightsModelAdapter" /> class.
        /// </summary>
        /// <param name="modelPropertyChangedEventHandler">The model property changed event handler.</param>
        /// <param name="refreshAction">The refresh action.</param>
        public DeviceGlobalLightsModelAdapter(PropertyChangedEventHandler modelPropertyChangedEventHandler, Action<IDeviceGlobalLightsModel> refreshAction)
                : base(modelPropertyChangedEventHandler, refreshAction)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the device global lights section model.
        /// </summary>
        /// <returns></returns>
        public override IDeviceGlobalLightsModel GetModel()
        {
            // Returns null when no device is connected or it has no global lights section.
            return ModelManager.Instance.ConnectedDevice?.GlobalLights;
        }

        #endregion
    }
}
