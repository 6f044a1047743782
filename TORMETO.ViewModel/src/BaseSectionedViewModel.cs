/*
 * Base for screens that show a list of device sections, exactly one of which is active. The
 * derived class supplies the sections and a telemetry event. The constructor fills SectionList and
 * activates the first entry. If the list is empty, it navigates back to the access point list with
 * a ConnectionFailed reason. SectionSelected only records a pending choice in NewActiveSection.
 * ChangeActiveSectionCommand applies a section, refreshes every Selected flag, clears the pending
 * choice and tracks the activation.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.ViewModel.Navigation.Request;
using TORMETO.ViewModel.Navigation.Request.Args;

#endregion

namespace TORMETO.ViewModel
{
    public abstract class BaseSectionedViewModel : BaseViewModel
    {
        private DeviceSectionEnum _activeSection;
        private DeviceSectionEnum? _newActiveSection;

        /// <summary>
        /// Called from the base constructor, before the derived constructor body has run.
        /// Implementations cannot rely on state that the derived constructor sets.
        /// </summary>
        protected abstract IEnumerable<DeviceSectionViewModel> GetSupportedDeviceSectionViewModels();

        protected abstract BaseTelemetryEvent GetActivationTelemetryEvent(DeviceSectionEnum activeSection);

        public ObservableRangeCollection<DeviceSectionViewModel> SectionList { get; set; }

        public DeviceSectionEnum ActiveSection
        {
            get => _activeSection;
            set => SetProperty(ref _activeSection, value);
        }

        public DeviceSectionEnum? NewActiveSection
        {
            get => _newActiveSection;
            set => SetProperty(ref _newActiveSection, value);
        }

        public ICommand ChangeActiveSectionCommand
        {
            get 
            {
                // The steps run in this order: set ActiveSection, run the SectionChanged hook,
                // sync the Selected flags, clear the pending choice, then send telemetry for the
                // new section.
                return new Command<DeviceSectionEnum>((section) =>
                {
                    ActiveSection = section;
                    SectionChanged();

                    foreach (var sectionViewModel in SectionList)
                    {
                        // Marks as selected each section whose Section equals ActiveSection and
                        // deselects all others.
                        sectionViewModel.Selected = (sectionViewModel.Section == ActiveSection);
                    }

                    // Clears the pending value that SectionSelected recorded, now that it has been
                    // applied.
                    NewActiveSection = null;
                    
                    Tracker.TrackEvent(GetActivationTelemetryEvent(ActiveSection));
                });
            }
        }

        public BaseSectionedViewModel()
        {
            try
            {
                SectionList = new ObservableRangeCollection<DeviceSectionViewModel>(GetSupportedDeviceSectionViewModels());
                // First() throws InvalidOperationException on an empty list, which the catch below
                // handles.
                var first = SectionList.First();

                ActiveSection = first.Section;
                first.Selected = true;
            }
            catch (InvalidOperationException)
            {
                // Having no sections is treated as a failed connection, so the user is sent back
                // to the access point list.
                NavigationService.Navigate(new AccessPointListNavigationRequest()
                {
                    DeviceConnectionFailedNavigationRequestArgs = new DeviceConnectionFailedNavigationRequestArgs()
                    {
                        DisconnectionReason = DisconnectionReasonEnum.ConnectionFailed
                    }
                });
            }
        }

        /// <summary>
        /// Only records the pending section. It takes effect when ChangeActiveSectionCommand runs.
        /// </summary>
        protected virtual void SectionSelected(DeviceSectionEnum section)
        {
            NewActiveSection = section;
        }

        /// <summary>
        /// Runs after ActiveSection is updated but before the Selected flags are refreshed.
        /// </summary>
        protected virtual void SectionChanged() { }
    }
}
