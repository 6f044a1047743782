/*
 * Edits an absolute temperature preference with bounds from 15 to 25 and a default of 20, all in
 * Celsius. The setpoint is stored as a TemperatureAbsoluteSetpointModificationItemModel. The
 * display strings take LiveSetpoint while Changing and Setpoint otherwise. They convert that value
 * from Celsius to the display unit as an absolute temperature, then either format it with step and
 * precision or truncate it. Refresh copies the stored value into both setpoints and then
 * recomputes HasChange.
 */
using System;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;

namespace TORMETO.ViewModel.Sections.Temperature.Preferences
{
    public class PreferenceAbsoluteTemperatureSectionViewModel : BasePreferenceTemperatureSectionViewModel<TemperatureAbsoluteSetpointModificationItemModel>
    {
        #region Properties

        /// <summary>
        /// The bounds are constants in the device unit, Celsius, and are not converted to the
        /// display unit here.
        /// </summary>
        public override double MinimumSetpoint
        {
            get { return 15; }
        }

        public override double MaximumSetpoint
        {
            get { return 25; }
        }

        public override string DisplayedSetpointString
        {
            get
            {
                string displayedSetpointString = string.Empty;
                // Changing selects the value being edited. For example, with LiveSetpoint at 21.5
                // and Setpoint at 20, a change in progress shows the text built from 21.5.
                if (this.Changing)
                {
                    // Absolute conversion uses a relative flag of false, and the same false is
                    // passed to the formatter.
                    displayedSetpointString = TemperatureHelper.FormatTemperatureAsString(TemperatureHelper.ConvertTemperature(this.LiveSetpoint, this.DeviceTemperatureUnit, this.DisplayTemperatureUnit, false), this.SetpointStep, this.DisplayPrecision, false);
                }
                else
                {
                    displayedSetpointString = TemperatureHelper.FormatTemperatureAsString(TemperatureHelper.ConvertTemperature(this.Setpoint, this.DeviceTemperatureUnit, this.DisplayTemperatureUnit, false), this.SetpointStep, this.DisplayPrecision, false);
                }

                return displayedSetpointString;
            }
        }

        public override string DisplayedSetpointNoDecimalString
        {
            get
            {
                string displayedSetpointNoDecimalString = string.Empty;
                if (this.Changing)
                {
                    // The truncated form receives only the step; no precision is passed.
                    displayedSetpointNoDecimalString = TemperatureHelper.TruncateTemperatureAsString(TemperatureHelper.ConvertTemperature(this.LiveSetpoint, this.DeviceTemperatureUnit, this.DisplayTemperatureUnit, false), this.SetpointStep, false);
                }
                else
                {
                    displayedSetpointNoDecimalString = TemperatureHelper.TruncateTemperatureAsString(TemperatureHelper.ConvertTemperature(this.Setpoint, this.DeviceTemperatureUnit, this.DisplayTemperatureUnit, false), this.SetpointStep, false);
                }

                return displayedSetpointNoDecimalString;
            }
        }

        protected override TemperatureSetpointModeEnum SetpointMode
        {
            get { return TemperatureSetpointModeEnum.Absolute; }
        }

        protected override PreferenceModificationEnum PreferenceModification
        {
            get { return PreferenceModificationEnum.TemperatureSetpoint; }
        }

        protected override double DefaultSetpoint
        {
            get { return 20; }
        }

        #endregion

        #region Constructors

        public PreferenceAbsoluteTemperatureSectionViewModel(Guid preferenceId)
            : base(preferenceId)
        {

        }

        #endregion

        #region Methods

        protected override void Refresh(TemperatureModificationModel temperatureModificationModel)
        {
            // Find absolute setpoint, if any
            var setpoint = DefaultSetpoint;
            // If several absolute items exist, the last one wins; if none exists, the setpoint
            // stays at the default of 20.
            foreach (var modificationItem in temperatureModificationModel.Items)
            {
                TemperatureAbsoluteSetpointModificationItemModel absoluteSetpoint = modificationItem as TemperatureAbsoluteSetpointModificationItemModel;
                if (absoluteSetpoint != null)
                {
                    // Keep the temperature unchanged, in saved device unit
                    setpoint = absoluteSetpoint.FloatValue;
                }
            }
            // Both values are set to the same number, so the displayed text matches whether or not
            // Changing is set.
            this.Setpoint = this.LiveSetpoint = setpoint;

            // HasChange is recomputed from the same adapter model after the setpoint is loaded.
            this.CheckForChange();
        }

        #endregion
    }
}
