/*
 * Gives the page four DataTemplates, each of whose factories builds a new cell or view whenever
 * the template is used.
 */
using Xamarin.Forms;
using TORMETO.View.Pages.Devices.Cells;

namespace TORMETO.View.Pages.Devices
{
	public partial class AccessPointListPage : TORMETO.View.Pages.Help.HelpableDataBindedContentPage
	{
		// Cell templates of the access point list and its filter view
		private DataTemplate InRangeItemTemplate => new DataTemplate(() => new AccessPointListInRangeViewCell());

		/// <summary>
		/// Each read of these expression-bodied properties allocates a new DataTemplate instead of
		/// returning a cached one.
		/// </summary>
		private DataTemplate OutOfRangeHeaderTemplate => new DataTemplate(() => new AccessPointListOutOfRangeHeaderViewCell());

		private DataTemplate OutOfRangeItemTemplate => new DataTemplate(() => new AccessPointListOutOfRangeViewCell());

		private DataTemplate FilterViewTemplate => new DataTemplate(() => new AccessPointListFilterView());
	}
}
