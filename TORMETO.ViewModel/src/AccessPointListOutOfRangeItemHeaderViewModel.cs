
using Xamarin.Forms;

namespace TORMETO.ViewModel
{
    /// <summary>
    /// View Model for list item in category: Out of Range header on <see cref="AccessPointsListPage" />.
    /// </summary>
    public class AccessPointListOutOfRangeItemHeaderViewModel : AccessPointListBaseItemViewModel
    {
        #region Constructors

        /// <summary>
        /// Carries no data; its type alone marks where the out-of-range section begins.
        /// </summary>
        public AccessPointListOutOfRangeItemHeaderViewModel()
        {
        }

        #endregion
    }
}
