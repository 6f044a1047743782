/*
 * Adds the device's ambient temperature reading to a device temperature section and keeps the
 * computed display strings current. The four display strings are get-only and computed, so each
 * change hook raises PropertyChanged for the strings that depend on the changed value. The ambient
 * temperature is set from the model during a full Refresh. It is set again whenever the model
 * reports a change to its Temperature property. Changing the display unit affects every string, so
 * all four are re-announced.
 */
using System.ComponentModel;
using TORMETO.Model.Shared.Interfaces.Sections;

namespace TORMETO.ViewModel.Sections.Temperature.Devices
{
    public abstract class BaseDeviceTemperatureAmbientSectionViewModel : BaseDeviceTemperatureSectionViewModel
    {
        #region Fields

        private double _ambientTemperature;

        #endregion

        #region Properties

        /// <summary>
        /// Protected, so only the refresh paths below write it; its setter calls
        /// AmbientTemperatureChanged through SetProperty.
        /// </summary>
        protected double AmbientTemperature
        {
            get { return _ambientTemperature; }
            set
            {
                this.SetProperty(ref _ambientTemperature, value, nameof(AmbientTemperature), AmbientTemperatureChanged);
            }
        }

        public abstract string DisplayedTemperatureString { get; }

        public abstract string DisplayedTemperatureNoDecimalString { get; }

        #endregion

        #region Life Cycle Methods

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only the temperature strings are raised here; the setpoint strings are raised by
        /// SetpointChanged.
        /// </summary>
        public override void LiveSetpointChanged()
        {
            // Refresh what's being displayed
            NotifyPropertyChanged(nameof(DisplayedTemperatureString));
            NotifyPropertyChanged(nameof(DisplayedTemperatureNoDecimalString));
        }

        public override void SetpointChanged()
        {
            // Refresh what's being displayed
            NotifyPropertyChanged(nameof(DisplayedSetpointString));
            NotifyPropertyChanged(nameof(DisplayedSetpointNoDecimalString));
        }

        public override void ChangingChanged()
        {
            // Refresh what's being displayed, in case the ambient temperature changed while changing the setpoint
            NotifyPropertyChanged(nameof(DisplayedTemperatureString));
            NotifyPropertyChanged(nameof(DisplayedTemperatureNoDecimalString));
        }

        /// <summary>
        /// The unit changes every formatted value, so both the temperature strings and the setpoint
        /// strings must be raised.
        /// </summary>
        public override void DisplayTemperatureUnitChanged()
        {
            NotifyPropertyChanged(nameof(DisplayedTemperatureString));
            NotifyPropertyChanged(nameof(DisplayedTemperatureNoDecimalString));
            NotifyPropertyChanged(nameof(DisplayedSetpointString));
            NotifyPropertyChanged(nameof(DisplayedSetpointNoDecimalString));
        }

        private void AmbientTemperatureChanged()
        {
            // Refresh what's being displayed
            NotifyPropertyChanged(nameof(DisplayedTemperatureString));
            NotifyPropertyChanged(nameof(DisplayedTemperatureNoDecimalString));
        }

        #endregion

        #region Methods

        protected override void Refresh(IDeviceTemperatureModel temperatureModel)
        {
            // The base refresh runs first, then the ambient reading is copied from the same model.
            base.Refresh(temperatureModel);
            this.AmbientTemperature = temperatureModel.Temperature;
        }

        protected override void HandleModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.HandleModelPropertyChanged(sender, e);

            // Senders that are not device temperature models are ignored once the base handler has
            // run.
            var deviceTemperatureModel = sender as IDeviceTemperatureModel;
            if (deviceTemperatureModel != null)
            {
                switch (e.PropertyName)
                {
                    // nameof yields the plain property name Temperature, so this case matches that
                    // change notification; any other property name falls through to default.
                    case nameof(deviceTemperatureModel.Temperature):
                        this.AmbientTemperature = deviceTemperatureModel.Temperature;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
