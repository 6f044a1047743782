/*
 * Code-behind for a Xamarin.Forms list cell whose content is declared in compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Lights.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightGroupsToggleViewCell : Xamarin.Forms.ViewCell
    {
        /// <summary>
        /// InitializeComponent builds the XAML-declared view for this cell.
        /// </summary>
        public LightGroupsToggleViewCell() => InitializeComponent();
    }
}
