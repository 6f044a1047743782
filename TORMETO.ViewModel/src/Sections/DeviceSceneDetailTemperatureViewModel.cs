/*
 * Builds a header row for a temperature scene detail. It shows the temperature icon and the
 * setpoint converted into the user's preferred unit.
 */
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Util;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceSceneDetailTemperatureViewModel : DeviceSceneDetailHeaderBaseViewModel
    {
        public override string HeaderImage { get; }
        public override string HeaderValue { get; }

        public DeviceSceneDetailTemperatureViewModel(IDeviceSceneDetailTemperature sceneDetailTemperature)
            : base(sceneDetailTemperature)
        {
            this.HeaderImage = ViewModelManager.Instance.ImageThemeService.ResolveImageResourceKey("ic_device_strip_menu_temperature");
            this.HeaderValue = BuildTemperatureSetpointValue(sceneDetailTemperature.TemperatureSetpoint, sceneDetailTemperature.TemperatureUnit, sceneDetailTemperature.DisplayPrecision);
        }

        /// <summary>
        /// The setpoint is stored in the device's unit, so it is first converted to the persisted
        /// preferred unit. It is then formatted using the detail's display precision, which is
        /// passed for both precision arguments. Finally the symbol of the preferred unit, not the
        /// device's unit, is appended. Changing the preference only affects rows built after the
        /// change, because HeaderValue is computed once in the constructor.
        /// </summary>
        private string BuildTemperatureSetpointValue(double temperatureSetpoint, TemperatureUnitEnum deviceTemperatureUnit, double displayPrecision)
        {
            var temperatureSetpointInPreferedUnit = TemperatureHelper.ConvertTemperature(temperatureSetpoint, deviceTemperatureUnit, PersistenceManager.Instance.PreferedTemperatureUnit);
            var temperatureSetpointRoundedString = TemperatureHelper.FormatTemperatureAsString(temperatureSetpointInPreferedUnit, displayPrecision, displayPrecision);
            var temperatureUnitString = TemperatureHelper.TemperatureUnit(PersistenceManager.Instance.PreferedTemperatureUnit);
            return temperatureSetpointRoundedString + temperatureUnitString;
        }
    }
}
