/*
 * Edits the light intensity stored in a preference identified by PreferenceId, rather than the
 * intensity on a device. A lazily created PreferenceSectionModelAdapter supplies the
 * LightsModificationModel; the constructor sets HasChange from whether it holds any items and
 * starts Intensity at the default of 50. HandleIntensityChanged updates the view first, then
 * upserts a one-item modification through ModelManager, rolling Intensity and HasChange back if
 * that throws. DiscardChangeCommand clears HasChange, discards the stored modification and resets
 * Intensity, restoring HasChange on failure. Refresh, handed to the adapter as its callback,
 * copies an intensity item back into Intensity and LiveIntensity.
 */
namespace TORMETO.ViewModel.Sections.Lights.Preferences
{
    using Model;
    using Model.Shared.Preferences.Modifications;
    using Model.Shared.Preferences.Modifications.Items;
    using Shared.Enums;
    using Shared.Interfaces;
    using Shared.Telemetry;
    using Shared.Telemetry.Events;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    /// <summary>
    /// Represents the preference light section view model.
    /// </summary>
    /// <seealso cref="BaseLightSectionViewModel{LightsModificationModel}" />
    /// <seealso cref="IDiscardable" />
    public class PreferenceLightSectionViewModel : BaseLightSectionViewModel<LightsModificationModel>, IDiscardable
    {
        #region Constants

        /// <summary>
        /// The default intensity value
        /// </summary>
        public const double INTENSITY_DEFAULT = 50.0;

        #endregion

        #region Attributes

        private PreferenceSectionModelAdapter<LightsModificationModel> _sectionModelAdapter;

        /// <summary>
        /// True once the preference holds a light modification or one has just been upserted;
        /// cleared by discard.
        /// </summary>
        private bool _hasChange;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the preference identifier.
        /// </summary>
        /// <value>
        /// The preference identifier.
        /// </value>
        public Guid PreferenceId { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has change.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has change; otherwise, <c>false</c>.
        /// </value>
        public bool HasChange
        {
            get { return this._hasChange; }
            set { this.SetProperty(ref this._hasChange, value); }
        }

        /// <summary>
        /// Gets the section model adapter.
        /// </summary>
        /// <value>
        /// The section model adapter.
        /// </value>
        protected override ISectionModelAdapter<LightsModificationModel> SectionModelAdapter
        {
            get
            {
                // Created on first access; the constructor sets PreferenceId before its first read
                // here, so the adapter receives the right id.
                if (this._sectionModelAdapter == null)
                {
                    this._sectionModelAdapter = new PreferenceSectionModelAdapter<LightsModificationModel>(this.PreferenceId, this.Refresh);
                }

                return this._sectionModelAdapter;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the discard change command.
        /// </summary>
        /// <value>
        /// The discard change command.
        /// </value>
        public ICommand DiscardChangeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Snapshot taken so a failed discard can restore the previous flag.
                    var oldHasChange = this.HasChange;
                    try
                    {
                        // Cleared before the await so the view updates at once; the catch puts it
                        // back if the discard throws.
                        this.HasChange = false;

                        await ModelManager.Instance.DiscardPreferenceModificationAsync<LightsModificationModel>(this.PreferenceId, true);

                        Tracker.TrackEvent(new PreferenceSectionValueDiscardedTelemetryEvent(DeviceSectionEnum.Lights));

                        // Reached only after the discard succeeded.
                        this.Intensity = PreferenceLightSectionViewModel.INTENSITY_DEFAULT;
                    }
                    catch (Exception)
                    {
                        this.HasChange = oldHasChange;
                    }
                });
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PreferenceLightSectionViewModel" /> class.
        /// </summary>
        /// <param name="preferenceId">The preference identifier.</param>
        public PreferenceLightSectionViewModel(Guid preferenceId)
        {
            // Must run before the next line, whose adapter access captures PreferenceId.
            this.PreferenceId = preferenceId;
            // True when the stored modification already has any item, such as a saved intensity.
            this.HasChange = this.SectionModelAdapter.GetModel().Items.Any();
            // Starts at the default even when a value is stored; Refresh overwrites it when the
            // adapter invokes the callback.
            this.Intensity = PreferenceLightSectionViewModel.INTENSITY_DEFAULT;
        }

        #endregion

        #region Methods

        private void Refresh(LightsModificationModel lightsModificationModel)
        {
            // Non-intensity items are skipped; if several intensity items exist, the last one
            // wins.
            foreach (var modificationItem in lightsModificationModel.Items)
            {
                if (modificationItem is LightIntensityModificationItemModel item)
                {
                    this.Intensity = this.LiveIntensity = item.IntValue;
                }
            }
        }

        /// <summary>
        /// Handles the intensity changed.
        /// </summary>
        /// <param name="intensity">The intensity.</param>
        /// <returns></returns>
        protected override async Task HandleIntensityChanged(double intensity)
        {
            // Both snapshots are used only by the catch to undo the optimistic update.
            var intensityOld = this.Intensity;

            var hasChangeOld = this.HasChange;

            try
            {
                // The view is updated before the save so the slider does not lag; a failed save
                // reverts it.
                this.Intensity = intensity;
                this.HasChange = true;

                // The modification sent holds a single intensity item built from the new value.
                await ModelManager.Instance.UpsertPreferenceModificationAsync(this.PreferenceId, this.CreateLightsModificationModel(intensity));

                Tracker.TrackEvent(new PreferenceSectionValueChangedTelemetryEvent(PreferenceModificationEnum.LightIntensity, intensity));
            }
            catch (Exception)
            {
                this.Intensity = intensityOld;
                this.HasChange = hasChangeOld;
            }
        }

        private LightsModificationModel CreateLightsModificationModel(double intensity)
        {
            return new LightsModificationModel(new List<IModificationItemModel>
            {
                new LightIntensityModificationItemModel
                {
                    // Convert.ToInt32 rounds halves to the nearest even number: 50.5 becomes 50
                    // and 51.5 becomes 52.
                    Value = Convert.ToInt32(intensity)
                }
            });
        }

        #endregion
    }
}
