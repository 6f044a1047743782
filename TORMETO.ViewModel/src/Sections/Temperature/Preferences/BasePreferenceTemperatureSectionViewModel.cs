/*
 * Edits a temperature preference, held as a pending modification stored by ModelManager under
 * PreferenceId and always in Celsius. HasChange mirrors whether that modification holds an item of
 * the subclass's item type. SetpointChangedCommand discards any existing modification, snaps the
 * new value to the half-degree step and saves a single-item modification. If anything throws, it
 * restores the previous Setpoint and HasChange. DiscardChangeCommand removes the modification and
 * resets the setpoint to DefaultSetpoint. The model is read through an adapter that is created on
 * first use. OnAppearing passes that model to the subclass's Refresh, and every PreferenceChanged
 * event recomputes HasChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TORMETO.Model;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using TORMETO.Shared.EventArguments;
using TORMETO.Shared.Interfaces;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections.Temperature.Preferences
{
    public abstract class BasePreferenceTemperatureSectionViewModel<TModificationItemModel>
        : BaseTemperatureSectionViewModel<TemperatureModificationModel>, IDiscardable
        where TModificationItemModel : class, IModificationItemModel, new()
    {
        #region Fields

        private bool _hasChange;
        private PreferenceSectionModelAdapter<TemperatureModificationModel> _sectionModelAdapter;

        #endregion

        #region Properties

        protected abstract PreferenceModificationEnum PreferenceModification { get; }

        /// <summary>
        /// Passed as the precision argument when subclasses format the setpoint string.
        /// </summary>
        protected override double DisplayPrecision
        {
            get { return .5; }
        }

        /// <summary>
        /// Half-degree step, used both to snap committed values and to format them for display.
        /// </summary>
        protected override double SetpointStep
        {
            get { return .5; }
        }

        /// <summary>
        /// Fixed at Celsius: setpoints are stored and sent in Celsius whatever unit is displayed.
        /// </summary>
        protected override TemperatureUnitEnum DeviceTemperatureUnit
        {
            get { return TemperatureUnitEnum.Celsius; }
        }

        /// <summary>
        /// Used as the value set in the constructor, the value restored after a discard, and the
        /// fallback in Refresh when no matching item exists.
        /// </summary>
        protected abstract double DefaultSetpoint { get; }

        /// <summary>
        /// The adapter keeps the PreferenceId it was created with and is cached. It must therefore
        /// not be read before PreferenceId is assigned; the constructor's HasChange line is its
        /// first use.
        /// </summary>
        protected override ISectionModelAdapter<TemperatureModificationModel> SectionModelAdapter
        {
            get
            {
                if (_sectionModelAdapter == null)
                {
                    _sectionModelAdapter = new PreferenceSectionModelAdapter<TemperatureModificationModel>(this.PreferenceId, Refresh);
                }
                return _sectionModelAdapter;
            }
        }

        public Guid PreferenceId { get; }

        public bool HasChange
        {
            get { return _hasChange; }
            set
            {
                this.SetProperty(ref _hasChange, value, nameof(HasChange));
            }
        }

        #endregion

        #region Commands

        public override ICommand SetpointChangedCommand
        {
            get
            {
                // Each read of this property builds a new Command. The double parameter is the
                // value supplied by the view.
                return new Command<double>(async setpoint =>
                {
                    // Copies taken so the catch block can put back the state held before the
                    // attempt.
                    double oldSetpoint = this.Setpoint;
                    bool oldHasChange = this.HasChange;
                    try
                    {
                        // Any earlier modification is discarded before the new one is saved.
                        if (this.HasChange)
                        {
                            // Discard the existing modification
                            await ModelManager.Instance.DiscardPreferenceModificationAsync<TemperatureModificationModel>(this.PreferenceId, false);
                        }

                        // The value is snapped before it is saved, so the saved value equals the
                        // displayed Setpoint.
                        this.Setpoint = CalculateDeviceUnitStepFormattedSetpoint(setpoint);

                        this.HasChange = true;
                        // The saved modification holds exactly one item, of the subclass's item
                        // type, carrying the new setpoint.
                        await ModelManager.Instance.UpsertPreferenceModificationAsync(this.PreferenceId, new TemperatureModificationModel(
                            new List<IModificationItemModel>() { new TModificationItemModel() { Value = this.Setpoint } }
                        ));

                        // Telemetry is sent only after the save call completes without throwing.
                        Tracker.TrackEvent(new PreferenceSectionValueChangedTelemetryEvent(PreferenceModification, this.Setpoint));
                    }
                    catch (Exception e)
                    {
                        // Any exception, from the discard, the save or the telemetry call,
                        // restores both values held by this view model.
                        this.Setpoint = oldSetpoint;
                        this.HasChange = oldHasChange;
                    }
                });
            }
        }

        public ICommand DiscardChangeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    bool oldHasChange = this.HasChange;
                    try
                    {
                        // Cleared before the await so the view updates at once; restored in the
                        // catch block if the discard fails.
                        this.HasChange = false;
                        await ModelManager.Instance.DiscardPreferenceModificationAsync<TemperatureModificationModel>(this.PreferenceId, true);

                        Tracker.TrackEvent(new PreferenceSectionValueDiscardedTelemetryEvent(Shared.Enums.DeviceSectionEnum.Temperature));

                        // The setpoint returns to its default only after the discard and the
                        // telemetry call have completed.
                        this.Setpoint = DefaultSetpoint;
                    }
                    catch (Exception e)
                    {
                        this.HasChange = oldHasChange;
                    }
                });
            }
        }

        #endregion

        #region Constructors

        public BasePreferenceTemperatureSectionViewModel(Guid preferenceId)
        {
            this.PreferenceId = preferenceId;

            // Initialize to saved modifications
            this.HasChange = this.ModelHasChange();
            this.Setpoint = DefaultSetpoint;
            // The display unit comes from the persisted user preference; the device unit stays
            // Celsius.
            this.DisplayTemperatureUnit = PersistenceManager.Instance.PreferedTemperatureUnit;
        }

        #endregion

        #region Life Cycle Methods

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Reloads from the current model each time the page appears, so changes saved
            // elsewhere are shown.
            this.Refresh(SectionModelAdapter.GetModel());
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            ModelManager.Instance.PreferenceChanged += HandlePreferenceChanged;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ModelManager.Instance.PreferenceChanged -= HandlePreferenceChanged;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Subclasses show LiveSetpoint while Changing, so live edits must re-raise the setpoint
        /// strings.
        /// </summary>
        public override void LiveSetpointChanged()
        {
            base.LiveSetpointChanged();

            // Refresh what's being displayed
            NotifyPropertyChanged(nameof(DisplayedSetpointString));
            NotifyPropertyChanged(nameof(DisplayedSetpointNoDecimalString));
        }

        protected void CheckForChange()
        {
            this.HasChange = ModelHasChange();
        }

        private bool ModelHasChange()
        {
            // True when any item has this subclass's item type; items of other types are ignored.
            // For example, a modification holding only a relative item gives false for the
            // absolute view model.
            return ((BaseModificationModel)this.SectionModelAdapter.GetModel()).Items.Any(i => i is TModificationItemModel);
        }

        /// <summary>
        /// The event arguments are not inspected, so any preference change leads to a recheck.
        /// </summary>
        private void HandlePreferenceChanged(object sender, PreferenceChangedEventArgs e)
        {
            this.CheckForChange();
        }

        #endregion

        #region Methods

        protected abstract void Refresh(TemperatureModificationModel temperatureModificationModel);

        #endregion
    }
}
