/*
 * Represents one scene in a scene list. It holds a snapshot of the id, name and active state and
 * keeps only a weak link to the live scene model. While registered, it listens to that model's
 * IsActive changes. When the connection is restored, it re-binds to the connected device's scene
 * with the same id, because the device may now hold a different model object. Commands toggle the
 * scene through the model manager and navigate to its detail page by id.
 */
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Model.Shared.Logging;
using TORMETO.ViewModel.Navigation.Request;
using System;
using System.Linq;
using System.ComponentModel;
using Xamarin.Forms;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.Shared.Telemetry;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceSceneListItemViewModel : BaseViewModel
    {
        private static ILog Log => LogProvider.For<DeviceSceneListItemViewModel>();

        /// <summary>
        /// Weak, so this row does not keep the scene model alive. Once the model is collected,
        /// refreshes, unsubscription and change handling silently do nothing.
        /// </summary>
        private WeakReference<IDeviceSceneModel> _sceneModel;
        private bool _isActive;

        private int Id { get; set; }
        public string Name { get; private set; }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                SetProperty(ref _isActive, value);
            }
        }

        /// <summary>
        /// A new Command is created on every read. IsActive is not set here; it changes only when
        /// the model raises PropertyChanged. newIsActive is used only for the telemetry event. A
        /// NullReferenceException is dropped without logging, while any other exception is logged.
        /// </summary>
        public Command ToggleSceneCommand => new Command(async () =>
        {
            try
            {
                bool newIsActive = !this.IsActive;
                await ModelManager.Instance.ToggleConnectedDeviceSceneAsync(this.Id);

                Tracker.TrackEvent(new SceneToggledTelemetryEvent(this.Id, this.Name, newIsActive, ModelManager.Instance.IsSimulationMode));
            }
            catch (NullReferenceException) { }
            catch (Exception ex)
            {
                Log.ErrorException(ex.Message, ex);
            }
        });

        public Command NavigateToSceneDetailCommand => new Command(() =>
        {
            NavigationService.Navigate(new DeviceSceneDetailNavigationRequest(this.Id));
        });

        /// <summary>
        /// Captures a snapshot; live updates start only once RegisterEvents attaches to the model.
        /// </summary>
        public DeviceSceneListItemViewModel(IDeviceSceneModel sceneModel)
        {
            _sceneModel = new WeakReference<IDeviceSceneModel>(sceneModel);
            this.Id = sceneModel.Id;
            this.Name = sceneModel.Name;
            this.IsActive = sceneModel.IsActive;
        }

        /// <summary>
        /// Re-reads the name and active state from the live model, since name changes are not
        /// tracked between appearances.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            if (_sceneModel.TryGetTarget(out var target))
            {
                this.Name = target.Name;
                this.IsActive = target.IsActive;
            }
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            ViewModelManager.Instance.ConnectionRestored += ViewModelManager_ConnectionRestored;
            RegenerateSceneModel();
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();
            ViewModelManager.Instance.ConnectionRestored -= ViewModelManager_ConnectionRestored;
            if (_sceneModel.TryGetTarget(out var target))
            {
                target.PropertyChanged -= SceneModel_PropertyChanged;
            }
        }

        private void ViewModelManager_ConnectionRestored(object sender, EventArgs e)
        {
            RegenerateSceneModel();
        }

        private void RegenerateSceneModel()
        {
            // Does nothing while disconnected or after the old model has been collected. First
            // throws if the device no longer has a scene with this id.
            if (ModelManager.Instance.IsConnected && _sceneModel.TryGetTarget(out var target))
            {
                // A reference comparison: a different object for the same id means the device's
                // scenes were rebuilt, so the handler moves from the old model to the new one.
                if (target != ModelManager.Instance.ConnectedDevice.Scenes.First(s => s.Id == this.Id))
                {
                    target.PropertyChanged -= SceneModel_PropertyChanged;
                    _sceneModel = new WeakReference<IDeviceSceneModel>(target = ModelManager.Instance.ConnectedDevice.Scenes.First(s => s.Id == this.Id));
                }
                // Removed before attaching so a restore on the same model keeps a single handler.
                target.PropertyChanged -= SceneModel_PropertyChanged;
                target.PropertyChanged += SceneModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Only IsActive is mirrored; other property changes are ignored.
        /// </summary>
        private void SceneModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_sceneModel.TryGetTarget(out var target))
            {
                switch (e.PropertyName)
                {
                    case nameof(target.IsActive):
                        this.IsActive = target.IsActive;
                        break;
                }
            }
        }
    }
}
