/*
 * Adds connection awareness to a section-model adapter. Registering subscribes to the manager's
 * connection-restored event and restores the model. Every restore is skipped while the model
 * manager reports no connection, so the restore effectively waits for the next reconnect.
 */
using System;
using System.ComponentModel;
using TORMETO.Model;
using TORMETO.Model.Shared;

namespace TORMETO.ViewModel.Sections
{
    public abstract class BaseDeviceSectionModelAdapter<TModel> : BaseSectionModelAdapter<TModel> where TModel : class, ISectionModel
    {

        #region Constructors

        protected BaseDeviceSectionModelAdapter(PropertyChangedEventHandler modelPropertyChangedEventHandler, System.Action<TModel> refreshAction) : base(modelPropertyChangedEventHandler, refreshAction)
        {
        }

        #endregion


        #region Public Methods

        public override void RegisterEvents()
        {
            base.RegisterEvents();

            // Subscribed before the first restore, so a restore skipped while disconnected is
            // retried once the connection returns.
            ViewModelManager.Instance.ConnectionRestored += HandleConnectionRestored;

            RestoreModel();
        }

        public override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ViewModelManager.Instance.ConnectionRestored -= HandleConnectionRestored;

            // Unlike the group variant there is no null check here, so Initialize must already
            // have set the weak reference.
            if (_sectionModel.TryGetTarget(out TModel model))
            {
                ((INotifyPropertyChanged)model).PropertyChanged -= _modelPropertyChangedEventHandler;
            }
        }

        public override void RestoreModel()
        {
            if (ModelManager.Instance.IsConnected)
            {
                base.RestoreModel();
            }
        }

        #endregion
        

        #region Private Methods

        void HandleConnectionRestored(object sender, EventArgs e)
        {
            RestoreModel();
        }

        #endregion
    }
}
