/*
 * Keeps a view model's section data in step with a section model. Initialize fetches the model
 * once through GetModel and pushes its values through the refresh action. RestoreModel checks the
 * model again, reattaches the view model's change handler and refreshes.
 */
using System;
using System.ComponentModel;
using TORMETO.Model.Shared;

namespace TORMETO.ViewModel.Sections
{
    public abstract class BaseSectionModelAdapter<TModel> : ISectionModelAdapter<TModel> where TModel : class, ISectionModel
    {

        #region Fields

        /// <summary>
        /// Null until Initialize runs. It is held weakly, so once the model is collected, refresh
        /// and restore do nothing.
        /// </summary>
        protected WeakReference<TModel> _sectionModel;

        protected readonly PropertyChangedEventHandler _modelPropertyChangedEventHandler;
        /// <summary>
        /// Receives the model whenever its values should be copied into the view model.
        /// </summary>
        protected readonly System.Action<TModel> _refreshAction;

        #endregion


        #region Constructors

        protected BaseSectionModelAdapter(PropertyChangedEventHandler modelPropertyChangedEventHandler, System.Action<TModel> refreshAction)
        {
            _modelPropertyChangedEventHandler = modelPropertyChangedEventHandler;
            _refreshAction = refreshAction;
        }

        #endregion


        #region Public Methods

        public virtual void RegisterEvents()
        {
        }

        public virtual void UnregisterEvents()
        {
        }

        public virtual void Initialize()
        {
            // Later calls reuse the held reference even if GetModel would now return another
            // instance; swapping is left to RestoreModel.
            if (_sectionModel == null)
            {
                _sectionModel = new WeakReference<TModel>(GetModel());
            }

            if (_sectionModel.TryGetTarget(out TModel model))
            {
                _refreshAction(model);
            }
        }

        /// <summary>
        /// Swaps to the current model when GetModel returns a different instance, moving the
        /// handler across. The handler is attached at most once to the same model.
        /// </summary>
        public virtual void RestoreModel()
        {
            // There is no null check here, so RestoreModel must follow Initialize.
            if (_sectionModel.TryGetTarget(out TModel sectionModel))
            {
                // The comparison is by reference, and GetModel is called once more to get the
                // replacement.
                if (sectionModel != GetModel())
                {
                    ((INotifyPropertyChanged)sectionModel).PropertyChanged -= _modelPropertyChangedEventHandler;
                    _sectionModel = new WeakReference<TModel>(sectionModel = GetModel());
                }

                ((INotifyPropertyChanged)sectionModel).PropertyChanged -= _modelPropertyChangedEventHandler;
                ((INotifyPropertyChanged)sectionModel).PropertyChanged += _modelPropertyChangedEventHandler;
                _refreshAction(sectionModel);
            }
        }

        public abstract TModel GetModel();

        #endregion
    }
}
