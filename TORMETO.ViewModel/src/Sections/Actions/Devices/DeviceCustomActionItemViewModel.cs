/*
 * One custom action of the connected device. Index and Name are copied from the model at
 * construction, and IsActive is kept in step with the model through Refresh and
 * HandlePropertyChanged. Both callbacks are handed, with Index, to an adapter made on first use.
 * InvokeActionCommand asks the model manager to set the action to the opposite of IsActive, keeps
 * IsInvoking set for a press effect, then records telemetry. An async lock and a repeated
 * IsInvoking check stop two invocations from running at the same time.
 */
using System;
using System.Threading.Tasks;
using TORMETO.Model.Shared.Logging;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using Xamarin.Forms;

namespace TORMETO.ViewModel.Sections.Actions.Devices
{
    public class DeviceCustomActionItemViewModel : BaseSectionViewModel<TORMETO.Model.Shared.Interfaces.Sections.IDeviceCustomActionModel>
    {
        private const int PRESS_EFFECT_DURATION = 1000;

        private static ILog Log
        {
            get { return LogProvider.For<DeviceCustomActionItemViewModel>(); }
        }

        private DeviceCustomActionItemModelAdapter _sectionModelAdapter;
        /// <summary>
        /// Created on the first read and reused after that.
        /// </summary>
        protected override ISectionModelAdapter<TORMETO.Model.Shared.Interfaces.Sections.IDeviceCustomActionModel> SectionModelAdapter
        {
            get {
        		if (_sectionModelAdapter == null)
                {
                    _sectionModelAdapter = new DeviceCustomActionItemModelAdapter(Index, HandlePropertyChanged, Refresh);
                }

            	return _sectionModelAdapter;
            }
        }


        public int Index { get; }
        public string Name { get; }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }

        private bool _isInvoking;
        public bool IsInvoking
        {
            get { return _isInvoking; }
            set { SetProperty(ref _isInvoking, value); }
        }

        /// <summary>
        /// Serialises invocations. Only the lock holder sets or clears IsInvoking.
        /// </summary>
        private readonly Nito.AsyncEx.AsyncLock _invokeActionAsyncLock = new Nito.AsyncEx.AsyncLock();

        public Command InvokeActionCommand => new Command(async () =>
        {
            // Quick exit before waiting on the lock, so a tap during a run returns instead of
            // queuing.
            if (IsInvoking) return;

            using (await _invokeActionAsyncLock.LockAsync())
            {
                // Re-read under the lock before starting a new run.
                if (IsInvoking)
                {
                    return;
                }

                try
                {
                    IsInvoking = true;

                    // Asks the device for the other state; IsActive is refreshed only from the
                    // model, never flipped here.
                    await Model.ModelManager.Instance.SetConnectedDeviceCustomActionStateAsync(Index, !IsActive);

                    await Task.Delay(PRESS_EFFECT_DURATION); //Delay so the user notices the state change
                    
                    // Reached only if the state call and the delay both succeed, so failed
                    // invocations are not tracked.
                    Tracker.TrackEvent(new ActionInvokedTelemetryEvent(Index, Name, Model.ModelManager.Instance.IsSimulationMode));
                }
                catch (NullReferenceException)
                {
                    // A null reference error returns without logging. The finally block still
                    // clears IsInvoking.
                    return;
                }
                catch (Exception ex)
                {
                    // Other errors are logged and not rethrown, so the command ends quietly.
                    Log.ErrorException(ex.Message, ex);
                }
                finally
                {
                    IsInvoking = false;
                }
            }
        });

        /// <summary>
        /// Only Index and Name are copied. IsActive stays false until Refresh or a change event
        /// sets it.
        /// </summary>
        public DeviceCustomActionItemViewModel(Model.Shared.Interfaces.Sections.IDeviceCustomActionModel customActionModel)
        {
            Index = customActionModel.Index;
            Name = customActionModel.Name;
        }

        private void Refresh(Model.Shared.Interfaces.Sections.IDeviceCustomActionModel customActionModel)
        {
            IsActive = customActionModel.IsActive;
        }

        /// <summary>
        /// Ignores senders that are not action models and any property other than IsActive.
        /// </summary>
        private void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is TORMETO.Model.Shared.Interfaces.Sections.IDeviceCustomActionModel customActionModel)
            {
                switch (e.PropertyName)
                {
                    case nameof(customActionModel.IsActive):
                        IsActive = customActionModel.IsActive;
                        break;
                }
            }
        }
    }
}
