/*
 * Edits a relative temperature preference: an offset from -5 to 5 with a default of 0, stored as a
 * TemperatureRelativeSetpointModificationItemModel. While Changing, the display strings use
 * LiveSetpoint; otherwise they use Setpoint. The value is converted with the relative flag set, so
 * it is handled as a temperature difference, and that flag is also passed to formatting and
 * truncation. Refresh copies any stored relative value into both setpoints and then recomputes
 * HasChange.
 */
using System;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Util;

namespace TORMETO.ViewModel.Sections.Temperature.Preferences
{
    public class PreferenceRelativeTemperatureSectionViewModel : BasePreferenceTemperatureSectionViewModel<TemperatureRelativeSetpointModificationItemModel>
    {
        #region Properties

        /// <summary>
        /// The offset bounds are constants in the device unit, Celsius, centred on zero.
        /// </summary>
        public override double MinimumSetpoint
        {
            get { return -5; }
        }

        public override double MaximumSetpoint
        {
            get { return 5; }
        }

        public override string DisplayedSetpointString
        {
            get
            {
                string displayedSetpointString = string.Empty;
                // Chooses between the in-progress value and the committed value. For example, with
                // LiveSetpoint at 1.5 and Setpoint at 0, a change in progress shows the text built
                // from 1.5.
                if (this.Changing)
                {
                    // The relative flag is true for both the conversion and the formatter, as set
                    // by this subclass's SetpointMode.
                    displayedSetpointString = TemperatureHelper.FormatTemperatureAsString(TemperatureHelper.ConvertTemperature(this.LiveSetpoint, this.DeviceTemperatureUnit, this.DisplayTemperatureUnit, true), this.SetpointStep, this.DisplayPrecision, true);
                }
                else
                {
                    displayedSetpointString = TemperatureHelper.FormatTemperatureAsString(TemperatureHelper.ConvertTemperature(this.Setpoint, this.DeviceTemperatureUnit, this.DisplayTemperatureUnit, true), this.SetpointStep, this.DisplayPrecision, true);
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
                    // The truncated form receives the step and the relative flag but no precision.
                    displayedSetpointNoDecimalString = TemperatureHelper.TruncateTemperatureAsString(TemperatureHelper.ConvertTemperature(this.LiveSetpoint, this.DeviceTemperatureUnit, this.DisplayTemperatureUnit, true), this.SetpointStep, true);
                }
                else
                {
                    displayedSetpointNoDecimalString = TemperatureHelper.TruncateTemperatureAsString(TemperatureHelper.ConvertTemperature(this.Setpoint, this.DeviceTemperatureUnit, this.DisplayTemperatureUnit, true), this.SetpointStep, true);
                }

                return displayedSetpointNoDecimalString;
            }
        }

        protected override TemperatureSetpointModeEnum SetpointMode
        {
            get { return TemperatureSetpointModeEnum.Relative; }
        }

        protected override PreferenceModificationEnum PreferenceModification
        {
            get { return PreferenceModificationEnum.TemperatureSetpointRelative; }
        }

        protected override double DefaultSetpoint
        {
            get { return 0; }
        }

        #endregion

        #region Constructors

        public PreferenceRelativeTemperatureSectionViewModel(Guid preferenceId)
            : base(preferenceId)
        {

        }

        #endregion

        #region Methods

        protected override void Refresh(TemperatureModificationModel temperatureModificationModel)
        {
            // Find relative setpoint, if any
            var setpoint = DefaultSetpoint;
            // Only relative items count; absolute items in the same modification are skipped. The
            // last relative item wins, and with none the offset stays at 0.
            foreach (var modificationItem in temperatureModificationModel.Items)
            {
                TemperatureRelativeSetpointModificationItemModel relativeSetpoint = modificationItem as TemperatureRelativeSetpointModificationItemModel;
                if (relativeSetpoint != null)
                {
                    // Keep the temperature unchanged, in saved device unit
                    setpoint = relativeSetpoint.FloatValue;
                }
            }
            // Both values are set to the stored offset, so the text shown is the same whatever the
            // state of Changing.
            this.Setpoint = this.LiveSetpoint = setpoint;

            // HasChange is recomputed after loading, since a missing relative item means there is
            // no pending change.
            this.CheckForChange();
        }

        #endregion
    }
}
