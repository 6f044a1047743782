/*
 * View model for editing one preference, split into device sections for lights, temperature, fan
 * and blinds. The constructor looks up the preference by id in the ModelManager list and marks
 * each section that already holds modification items. While events are registered, change
 * notifications for this preference refresh its name and the active section's content flag, then
 * raise a change for SectionHasChange. Setting ActiveInnerSection calls the SectionChanged
 * override, which also re-raises SectionHasChange so bindings read the new active section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORMETO.Model;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Shared.EventArguments;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.ViewModel.Navigation.Request;
using TORMETO.ViewModel.Navigation.Request.Args;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceViewModel : BaseSectionedViewModel
    {
        #region Fields
        
        private string _preferenceName;
        private InnerSectionEnum _activeInnerSection;
        
        #endregion
        
        #region Public Properties

        /// <summary>
        /// Fixed at construction; the initial lookup and the change-event filter both match on this
        /// id.
        /// </summary>
        public Guid PreferenceId { get; }
        
        public string PreferenceName
        {
            get => _preferenceName;
            set => SetProperty(ref _preferenceName, value);
        }
        
        public InnerSectionEnum ActiveInnerSection
        {
            get => _activeInnerSection;
            // Routing through SectionChanged keeps SectionHasChange notifications in step with
            // inner section switches.
            set => SetProperty(ref _activeInnerSection, value, () =>
            {
                SectionChanged();
            });
        }

        public bool SectionHasChange
        {
            // True only when the active section has an entry and its HasContent is true; a missing
            // entry yields null, and null == true is false.
            get => SectionList.FirstOrDefault(s => s.Section == ActiveSection)?.HasContent == true;
        }
                
        #endregion
        
        #region Constructor
        
        public PreferenceViewModel(Guid preferenceId) : base()
        {
            PreferenceId = preferenceId;
            
            // First throws when no preference has this id, so the id must already exist in
            // ModelManager.Instance.Preferences before construction.
            var preference = ModelManager.Instance.Preferences.First(p => p.Id == PreferenceId);
            PreferenceName = preference.Name;

            // Check content in different sections
            foreach (var deviceSectionViewModel in SectionList)
            {
                // Every section's flag is computed once here; later change events recompute only
                // the active section's flag.
                deviceSectionViewModel.HasContent = CheckPreferenceForSectionHasChange(preference, deviceSectionViewModel.Section);
            }
        }
        
        #endregion

        #region Event Handlers

        protected override void RegisterEvents()
        {
            // Base registration runs first, then the preference handler is added; UnregisterEvents
            // removes the same handler, and without that removal the shared ModelManager instance
            // would keep calling into this view model.
            base.RegisterEvents();
            
            ModelManager.Instance.PreferenceChanged += HandlePreferenceChanged;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();
            
            ModelManager.Instance.PreferenceChanged -= HandlePreferenceChanged;
        }

        #endregion
        #region Overriden Methods
        
        protected override IEnumerable<DeviceSectionViewModel> GetSupportedDeviceSectionViewModels()
        {
            // Exactly four sections are offered, each wired to the base SectionSelected callback.
            return new List<DeviceSectionViewModel>()
            {
                new DeviceSectionViewModel(DeviceSectionEnum.Lights, SectionSelected),
                new DeviceSectionViewModel(DeviceSectionEnum.Temperature, SectionSelected),
                new DeviceSectionViewModel(DeviceSectionEnum.Fan, SectionSelected),
                new DeviceSectionViewModel(DeviceSectionEnum.Blinds, SectionSelected),
            };
        }

        protected override BaseTelemetryEvent GetActivationTelemetryEvent(DeviceSectionEnum activeSection)
        {
            // Activation telemetry is tagged as preference-specific and carries the section that
            // became active.
            return new PreferenceSectionActivatedTelemetryEvent(activeSection);
        }

        protected override void SectionChanged()
        {
            base.SectionChanged();

            // SectionHasChange has no backing field, so it must be raised by hand whenever the
            // active section changes.
            NotifyPropertyChanged(nameof(SectionHasChange));
        }
        #endregion

        #region Private Methods
        
        private void HandlePreferenceChanged(object sender, PreferenceChangedEventArgs eventArgs)
        {
            // Uses the sender when it is a PreferenceModel; otherwise it looks the preference up
            // by the event id, where First throws if that id is absent.
            var preference = sender as PreferenceModel ?? ModelManager.Instance.Preferences.First(p => p.Id == eventArgs.PreferenceId);
            // Changes to other preferences are ignored.
            if (preference.Id != PreferenceId)
            {
                return;
            }
            PreferenceName = preference.Name;
            // Only the active section's flag is recomputed, so flags of the other sections keep
            // their last value; First throws if ActiveSection has no entry in SectionList.
            SectionList.First(s => s.Section == ActiveSection).HasContent =
                CheckPreferenceForSectionHasChange(preference, ActiveSection);
            NotifyPropertyChanged(nameof(SectionHasChange));
        }

        private bool CheckPreferenceForSectionHasChange(PreferenceModel preference, DeviceSectionEnum section)
        {
            var hasContent = false;

            // Sections without a case fall through and report false.
            switch (section)
            {
                case DeviceSectionEnum.Lights:
                    // A section counts as changed only when some modification of its type holds at
                    // least one item; for example, a lights modification with an empty Items list
                    // leaves this false.
                    hasContent = preference.Modifications.Any(m => m is LightsModificationModel && m.Items.Any());
                    break;

                case DeviceSectionEnum.Temperature:
                    hasContent = preference.Modifications.Any(m => m is TemperatureModificationModel && m.Items.Any());
                    break;

                case DeviceSectionEnum.Fan:
                    hasContent = preference.Modifications.Any(m => m is FanModificationModel && m.Items.Any());
                    break;

                case DeviceSectionEnum.Blinds:
                    hasContent = preference.Modifications.Any(m => m is BlindsModificationModel && m.Items.Any());
                    break;
            }
            
            return hasContent;
        }

        #endregion
    }
}
