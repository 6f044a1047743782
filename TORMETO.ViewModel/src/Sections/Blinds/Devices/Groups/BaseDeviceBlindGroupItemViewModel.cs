/*
 * View model for one blind group of the connected device. The constructor copies the group's
 * index, name and configuration from the model. Commands and level changes are sent to the device
 * through ModelManager.Instance, addressed by Index, and each successful call is then recorded as
 * a BlindGroupChangedTelemetryEvent. Property changes coming back from the model flow in through
 * HandlePropertyChanged, and Refresh copies the full state. Both are handed to the adapter as
 * callbacks, so subclasses extend them with rotation handling.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Model.Shared.Logging;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections.Blinds.Devices.Groups
{
    public abstract class BaseDeviceBlindGroupItemViewModel : BaseDeviceBlindSectionViewModel<IDeviceBlindGroupModel>
    {
        #region Fields
        /// <summary>
        /// Built lazily on first read of SectionModelAdapter. A field initializer would run before
        /// the constructor body assigns Index, so the adapter would get 0 instead of the group's
        /// index.
        /// </summary>
        private DeviceBlindGroupItemModelAdapter _sectionModelAdapter;
        /// <summary>
        /// Expression-bodied, so the logger is fetched from LogProvider on every access rather than
        /// stored.
        /// </summary>
        private static ILog Log => LogProvider.For<BaseDeviceBlindGroupItemViewModel>();
        #endregion Fields

        #region Properties

        public int Index { get; }
        public string Name { get; }

        protected override ISectionModelAdapter<IDeviceBlindGroupModel> SectionModelAdapter
        {
            get
            {
                if (_sectionModelAdapter == null)
                {
                    // HandlePropertyChanged and Refresh are virtual, so these method groups bind
                    // to the most derived overrides, and the adapter reaches the subclasses'
                    // rotation handling too.
                    _sectionModelAdapter = new DeviceBlindGroupItemModelAdapter(Index, HandlePropertyChanged, Refresh);
                }

                return _sectionModelAdapter;
            }
        }
        #endregion Properties

        #region Commands

        /// <summary>
        /// A new Command is created on each read. It only acts when Auto is Off. LevelAuto and
        /// RotationAuto are set locally before the device call, so the view shows auto at once even
        /// if that call later fails. When auto is already on, nothing happens.
        /// </summary>
        public override ICommand ToggleAutoCommand => new Command(async () =>
        {
            // A NullReferenceException is swallowed without logging, and any other exception is
            // logged, so the command never throws back into the UI.
            try
            {
                if (Auto == AutoModeEnum.Off)
                {
                    LevelAuto = AutoModeEnum.Auto;
                    RotationAuto = AutoModeEnum.Auto;
                    await ModelManager.Instance.SetConnectedDeviceBlindGroupAutoAsync(Index, AutoModeEnum.Auto);
                    Tracker.TrackEvent(new BlindGroupChangedTelemetryEvent("Auto", AutoModeEnum.Auto.ToString(), Index, Name, ModelManager.Instance.IsSimulationMode));
                }
            }
            catch (NullReferenceException) { }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        });

        /// <summary>
        /// The bool parameter picks the direction: true raises the group's level and false lowers
        /// it. The telemetry value is "Raised" or "Lowered" to match.
        /// </summary>
        public ICommand RaiseOrLowerCommand => new Command<bool>(async (raise) =>
        {
            try
            {
                if (raise)
                {
                    await ModelManager.Instance.RaiseConnectedDeviceBlindGroupLevelAsync(Index);
                    Tracker.TrackEvent(new BlindGroupChangedTelemetryEvent("RaiseLowerEvent", "Raised", Index, Name, ModelManager.Instance.IsSimulationMode));
                }
                else
                {
                    await ModelManager.Instance.LowerConnectedDeviceBlindGroupLevelAsync(Index);
                    Tracker.TrackEvent(new BlindGroupChangedTelemetryEvent("RaiseLowerEvent", "Lowered", Index, Name, ModelManager.Instance.IsSimulationMode));
                }
            }
            catch (NullReferenceException) { }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        });
        #endregion Commands

        #region Constructor

        /// <summary>
        /// Level and auto state are not loaded here. Each subclass constructor calls Refresh after
        /// this constructor has set Index and Name.
        /// </summary>
        public BaseDeviceBlindGroupItemViewModel(IDeviceBlindGroupModel blindGroupModel)
        {
            Index = blindGroupModel.Index;
            Name = blindGroupModel.Name;
            BlindConfiguration = blindGroupModel.BlindConfiguration;
        }
        #endregion Constructor

        #region Internal Methods

        protected override void Refresh(IDeviceBlindGroupModel blindModel)
        {
            // Both the confirmed Level and the displayed LiveLevel start from the model's level.
            LiveLevel = Level = blindModel.Level;
            LevelAuto = blindModel.LevelAuto;
        }

        protected override void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is IDeviceBlindGroupModel groupModel)
            {
                switch (e.PropertyName)
                {
                    case nameof(IDeviceBlindGroupModel.Level):
                        Level = groupModel.Level;
                        // While Changing is set, LiveLevel keeps its current value, so a level
                        // reported by the model does not overwrite it; only Level follows the
                        // model.
                        if (!Changing)
                        {
                            LiveLevel = groupModel.Level;
                        }

                        break;

                    case nameof(IDeviceBlindGroupModel.LevelAuto):
                        LevelAuto = groupModel.LevelAuto;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds halves to even, so 42.5 is sent as 42 and 43.5 as 44. The
        /// telemetry records the unrounded value as text.
        /// </summary>
        protected override async Task HandleLevelChangedAsync(double level)
        {
            try
            {
                await ModelManager.Instance.SetConnectedDeviceBlindGroupLevelAsync(Index, Convert.ToInt32(level));
                Tracker.TrackEvent(new BlindGroupChangedTelemetryEvent("level", level.ToString(), Index, Name, ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException) { }
            catch (Exception exception)
            {
                Log.ErrorException(exception.Message, exception);
            }
        }
        #endregion Internal Methods
    }
}
