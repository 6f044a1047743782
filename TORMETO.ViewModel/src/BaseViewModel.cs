#region Using Directives


using TORMETO.Shared;
using TORMETO.ViewModel.Navigation;
using TORMETO.Shared.Services.Localization;

#endregion

namespace TORMETO.ViewModel
{
    /// <summary>
    /// Common base providing title, busy state, navigation and localization, plus appearing and
    /// disappearing hooks.
    /// </summary>
    public abstract class BaseViewModel: ObservableObject
    {
        #region Fields
        private string _title = string.Empty;
        private bool _isBusy;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether the view model is busy.
        /// </summary>
        /// <value><c>true</c> if busy; otherwise, <c>false</c>.</value>
        public virtual bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>
        /// <value>The Title.</value>
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Resolved through ViewModelManager on every access rather than cached in the view model.
        /// </summary>
        public IViewModelNavigationService NavigationService => ViewModelManager.Instance.NavigationService;

        public ILocalizationService LocalizationService => ViewModelManager.Instance.LocalizationService;

        protected bool IsShown { get; private set; }
        #endregion

        #region Constructors and Initializers

        public BaseViewModel()
        {
            _isBusy = false;
            _title = string.Empty;
        }

        #endregion

        #region Life cycle methods

        public virtual void OnAppearing()
        {
            // Only register for events on first appearing.
            // Especially important for pages in tabs.
            if (!IsShown)
            {
                // IsShown guards against registering twice when OnAppearing runs again without an
                // OnDisappearing in between.
                RegisterEvents();
                IsShown = true;
            }
        }

        protected virtual void RegisterEvents() { }

        public virtual void OnDisappearing()
        {
            // Unregisters on every disappearance, so the next OnAppearing registers again.
            UnregisterEvents();
            IsShown = false;
        }

        protected virtual void UnregisterEvents() { }

        #endregion
    }
}
