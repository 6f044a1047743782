/*
 * Raises change notifications for the two computed setpoint strings from each of four hooks,
 * because those getters have no setters of their own that could raise them.
 */
namespace TORMETO.ViewModel.Sections.Temperature.Devices
{
    public abstract class BaseDeviceTemperatureNoAmbientSectionViewModel : BaseDeviceTemperatureSectionViewModel
    {
        /// <summary>
        /// All four hooks raise the same pair of names, so a display string added by a subclass
        /// would need adding to each of them.
        /// </summary>
        public override void LiveSetpointChanged()
        {
            NotifyPropertyChanged("DisplayedSetpointString");
            NotifyPropertyChanged("DisplayedSetpointNoDecimalString");
        }

        public override void SetpointChanged()
        {
            NotifyPropertyChanged("DisplayedSetpointString");
            NotifyPropertyChanged("DisplayedSetpointNoDecimalString");
        }

        public override void ChangingChanged()
        {
            NotifyPropertyChanged("DisplayedSetpointString");
            NotifyPropertyChanged("DisplayedSetpointNoDecimalString");
        }

        public override void DisplayTemperatureUnitChanged()
        {
            NotifyPropertyChanged("DisplayedSetpointString");
            NotifyPropertyChanged("DisplayedSetpointNoDecimalString");
        }
    }
}
