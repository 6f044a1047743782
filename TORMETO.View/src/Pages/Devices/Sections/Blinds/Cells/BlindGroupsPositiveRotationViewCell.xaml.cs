/*
 * Xamarin.Forms list cell whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Blinds.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BlindGroupsPositiveRotationViewCell : ViewCell
	{
		public BlindGroupsPositiveRotationViewCell()
		{
			// Builds the XAML-defined content; without it the cell stays empty.
			InitializeComponent();
		}
	}
}
