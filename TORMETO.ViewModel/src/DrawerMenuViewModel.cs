/*
 * Tracks whether the model manager is in simulation mode and offers two commands that disconnect
 * the current device and then open either the simulation or the regular access point list. The
 * constructor copies the starting flag. RegisterEvents and UnregisterEvents add and remove a
 * handler that copies later changes to that flag.
 */
using System.ComponentModel;

using Xamarin.Forms;

using TORMETO.Model;
using TORMETO.ViewModel.Navigation.Request;

namespace TORMETO.ViewModel
{
    public class DrawerMenuViewModel : BaseViewModel
    {
        #region Private Fields

        private bool _isSimulationMode;

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns whether or not simulation mode is active
        /// </summary>
        public bool IsSimulationMode
        {
            get { return _isSimulationMode; }
            // Only the ModelManager handler changes this after construction; SetProperty raises
            // the change notification for bindings.
            private set { SetProperty(ref _isSimulationMode, value); }
        }

        /// <summary>
        /// Command to navigate to Simulation mode Access Point List View
        /// </summary>
        public Command NavigateToSimulationAccessPointListCommand
        {
            get
            {
                // Each read of the property builds a new Command instance.
                return new Command(async () =>
                {
                    // The disconnect is awaited, so navigation starts only after it completes.
                    await ModelManager.Instance.DisconnectAsync();

                    NavigationService.Navigate(new DemoAccessPointListNavigationRequest());
                });
            }
        }

        /// <summary>
        /// Command to navigate to Access Point List View
        /// </summary>
        public Command NavigateToAccessPointListCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await ModelManager.Instance.DisconnectAsync();

                    NavigationService.Navigate(new AccessPointListNavigationRequest());
                });
            }
        }
        #endregion

        #region

        /// <summary>
        /// Constructor
        /// </summary>
        public DrawerMenuViewModel()
        {
            // Written to the field directly, so no change notification is raised during
            // construction.
            _isSimulationMode = ModelManager.Instance.IsSimulationMode;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Register to events
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            // The singleton keeps a reference to this handler until UnregisterEvents removes it.
            ModelManager.Instance.PropertyChanged += ModelManager_PropertyChanged;
        }

        /// <summary>
        /// Unregister to events
        /// </summary>
        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ModelManager.Instance.PropertyChanged -= ModelManager_PropertyChanged;
        }
        #endregion

        #region Private Methods

        private void ModelManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only this property name is handled; other ModelManager property changes are
                // ignored.
                case "IsSimulationMode":
                    IsSimulationMode = ModelManager.Instance.IsSimulationMode;
                    break;
            }
        }

        #endregion
    }
}
