/*
 * Base for a section screen whose data comes from a section-model adapter supplied by the
 * subclass. The adapter is initialized on the first appearance after each disappearance, and its
 * event registration follows the view model's own.
 */
using TORMETO.Model;
using TORMETO.Model.Shared;

namespace TORMETO.ViewModel.Sections
{
    public abstract class BaseSectionViewModel<TModel> : BaseViewModel where TModel : class, ISectionModel
    {

        #region Fields

        bool _isInitialized;

        #endregion

        #region Properties

        protected abstract ISectionModelAdapter<TModel> SectionModelAdapter { get; }

        #endregion


        #region Constructors

        protected BaseSectionViewModel()
        {
        }

        #endregion


        #region Public Methods

        public override void OnAppearing()
        {
            // Runs before the base appearance logic, so the adapter's model reference is set
            // before anything that logic triggers.
            if (!_isInitialized)
            {
                Initialize();
            }

            base.OnAppearing();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            // Cleared so the next appearance runs Initialize again, refreshing from the model the
            // adapter holds.
            _isInitialized = false;
        }

        #endregion


        #region Protected Methods

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            SectionModelAdapter.RegisterEvents();
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();
            SectionModelAdapter.UnregisterEvents();
        }

        protected void Initialize()
        {
            SectionModelAdapter.Initialize();
            _isInitialized = true;
        }

        #endregion
    }
}
