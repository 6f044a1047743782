/*
 * Base for temperature section view models. It keeps a committed setpoint, a live setpoint for the
 * value shown while a change is in progress, a Changing flag and a display unit. Each of these
 * setters goes through SetProperty with a callback hook; the hooks are empty here, and subclasses
 * override them to raise notifications for their computed display strings.
 * CalculateDeviceUnitStepFormattedSetpoint applies the setpoint step in the display unit while
 * returning the value in the device unit. Subclasses supply the units, step, precision, bounds,
 * mode and setpoint command.
 */
using System.Windows.Input;
using TORMETO.Model.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;

namespace TORMETO.ViewModel.Sections.Temperature
{
    public abstract class BaseTemperatureSectionViewModel<TModel> : BaseSectionViewModel<TModel>
        where TModel : class, ISectionModel
    {
        #region Fields

        private double _liveSetpoint;
        private double _setpoint;
        private bool _changing;
        /// <summary>
        /// Backs DisplayTemperatureUnit. DeviceTemperatureUnit is a separate property with no
        /// backing field of its own.
        /// </summary>
        private TemperatureUnitEnum _deviceTemperatureUnit;

        #endregion

        #region Properties

        /// <summary>
        /// The unit that setpoints are held in. It can differ from DisplayTemperatureUnit, which is
        /// what the user sees.
        /// </summary>
        protected virtual TemperatureUnitEnum DeviceTemperatureUnit { get; set; }

        protected virtual double SetpointStep { get; set; }

        protected virtual double DisplayPrecision { get; set; }

        public virtual double MinimumSetpoint { get; protected set; }

        public virtual double MaximumSetpoint { get; protected set; }

        /// <summary>
        /// Passed as the relative flag to every conversion: true when the mode is Relative, false
        /// otherwise.
        /// </summary>
        protected abstract TemperatureSetpointModeEnum SetpointMode { get; }

        public virtual double LiveSetpoint
        {
            get { return _liveSetpoint; }
            set
            {
                // LiveSetpointChanged is the callback, so subclasses can refresh the text shown
                // while a change is in progress.
                this.SetProperty(ref _liveSetpoint, value, nameof(LiveSetpoint), LiveSetpointChanged);
            }
        }

        public virtual double Setpoint
        {
            get { return _setpoint; }
            set
            {
                // SetpointChanged is the callback, which is where subclasses refresh their
                // setpoint strings.
                this.SetProperty(ref _setpoint, value, nameof(Setpoint), SetpointChanged, true);
            }
        }

        public abstract string DisplayedSetpointString { get; }

        public abstract string DisplayedSetpointNoDecimalString { get; }

        public virtual bool Changing
        {
            get { return this._changing; }
            set
            {
                this.SetProperty(ref _changing, value, nameof(Changing), ChangingChanged);
            }
        }

        public virtual TemperatureUnitEnum DisplayTemperatureUnit
        {
            get { return this._deviceTemperatureUnit; }
            set
            {
                this.SetProperty(ref _deviceTemperatureUnit, value, nameof(DisplayTemperatureUnit), DisplayTemperatureUnitChanged);
            }
        }

        public abstract ICommand SetpointChangedCommand { get; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Empty hook, passed to SetProperty for LiveSetpoint. The hooks below follow the same
        /// pattern for their own properties.
        /// </summary>
        public virtual void LiveSetpointChanged()
        {

        }

        public virtual void SetpointChanged()
        {

        }

        public virtual void ChangingChanged()
        {

        }

        public virtual void DisplayTemperatureUnitChanged()
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes a value in the device unit and converts it to the display unit. It then applies
        /// the step, and converts the result back to the device unit. When the two units match,
        /// only the step formatting runs, so the step always applies to the number the user sees.
        /// </summary>
        protected double CalculateDeviceUnitStepFormattedSetpoint(double setpoint)
        {
            // Conversion, if required
            if (this.DisplayTemperatureUnit != this.DeviceTemperatureUnit)
            {
                setpoint = TemperatureHelper.ConvertTemperature(setpoint, this.DeviceTemperatureUnit, this.DisplayTemperatureUnit, this.SetpointMode == TemperatureSetpointModeEnum.Relative);
            }
            // Apply step formatting
            setpoint = TemperatureHelper.FormatTemperature(setpoint, this.SetpointStep);
            // Inverted conversion, if required
            if (this.DisplayTemperatureUnit != this.DeviceTemperatureUnit)
            {
                setpoint = TemperatureHelper.ConvertTemperature(setpoint, this.DisplayTemperatureUnit, this.DeviceTemperatureUnit, this.SetpointMode == TemperatureSetpointModeEnum.Relative);
            }

            // The result is in the device unit, ready to store as Setpoint.
            return setpoint;
        }

        #endregion

        #region Inner Types

        #endregion
    }
}
