/*
 * A Xamarin.Forms ViewCell whose whole layout comes from its compiled XAML, with no code-behind
 * logic.
 */
namespace TORMETO.View.Pages.Devices.Cells
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class AccessPointListOutOfRangeHeaderViewCell : global::Xamarin.Forms.ViewCell
	{
		public AccessPointListOutOfRangeHeaderViewCell()
		{
			// Builds the XAML-defined view tree; without this call the cell renders empty.
			InitializeComponent();
		}
	}
}
