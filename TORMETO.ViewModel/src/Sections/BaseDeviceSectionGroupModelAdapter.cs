/*
 * Adapter for a section model tied to one group index. Its registration only restores the model,
 * and it does not call the parent's RegisterEvents, so it never subscribes to the
 * connection-restored event; restoring still goes through the parent's connected-only check.
 */
using System.ComponentModel;
using TORMETO.Model.Shared;

namespace TORMETO.ViewModel.Sections
{
    public abstract class BaseDeviceSectionGroupModelAdapter<TModel> : BaseDeviceSectionModelAdapter<TModel>
        where TModel : class, ISectionModel
    {

        #region Properties

        /// <summary>
        /// Only stored here, for subclasses.
        /// </summary>
        protected int GroupIndex { get; }

        #endregion


        #region Constructors

        public BaseDeviceSectionGroupModelAdapter(int groupIndex, PropertyChangedEventHandler modelPropertyChangedEventHandler, System.Action<TModel> refreshAction) : base(modelPropertyChangedEventHandler, refreshAction)
        {
            GroupIndex = groupIndex;
        }

        #endregion


        #region Public Methods

        public override void RegisterEvents()
        {
            RestoreModel();
        }

        public override void UnregisterEvents()
        {
            // The null check allows unregistering before Initialize has created the weak
            // reference.
            if (_sectionModel != null && _sectionModel.TryGetTarget(out TModel model))
            {
                ((INotifyPropertyChanged)model).PropertyChanged -= _modelPropertyChangedEventHandler;
            }
        }

        #endregion
    }
}
