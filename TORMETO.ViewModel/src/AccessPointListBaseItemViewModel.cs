using TORMETO.ViewModel.Navigation.Request;

namespace TORMETO.ViewModel
{
    /// <summary>
    /// Base View Model for items on <see cref="AccessPointsListPage" />.
    /// </summary>
    public abstract class AccessPointListBaseItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Abstract so the list page can hold in-range items, out-of-range items and the header in
        /// one typed collection.
        /// </summary>
        protected AccessPointListBaseItemViewModel()
        {
        }
    }
}
