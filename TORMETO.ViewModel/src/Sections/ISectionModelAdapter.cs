using TORMETO.Model.Shared;

namespace TORMETO.ViewModel.Sections
{
    /// <summary>
    /// Connects a section view model to its section model: fetches the model, refreshes from it
    /// and follows its changes while registered.
    /// </summary>
    public interface ISectionModelAdapter<TModel> where TModel : class, ISectionModel
    {
        void RegisterEvents();

        void UnregisterEvents();

        void Initialize();

        TModel GetModel();
    }
}
