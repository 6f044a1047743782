/*
 * Provides the analog device fan view model, which counts any positive live speed as running, and
 * the adapter that resolves the model to the connected device's fan.
 */
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;

namespace TORMETO.ViewModel.Sections.Fan.Devices
{
    public class DeviceFanAnalogViewModel : BaseDeviceFanSectionViewModel
    {
        public override bool LiveSpeedGreaterThanZero => LiveSpeed > 0;
    }

    public class DeviceFanModelAdapter : BaseDeviceSectionModelAdapter<IDeviceFanModel>
    {
        public DeviceFanModelAdapter(
            System.ComponentModel.PropertyChangedEventHandler modelPropertyChangedEventHandler,
            System.Action<IDeviceFanModel> refreshAction)
            : base(modelPropertyChangedEventHandler, refreshAction)
        {

        }

        public override IDeviceFanModel GetModel()
        {
            // Returns null when no device is connected, because of the null-conditional access.
            return ModelManager.Instance.ConnectedDevice?.Fan;
        }
    }
}
