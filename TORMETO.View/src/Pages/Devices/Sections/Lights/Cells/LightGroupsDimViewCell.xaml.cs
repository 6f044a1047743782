using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TORMETO.View.Controls;
using TORMETO.View.Extensions;
using System.CodeDom.Compiler;

namespace TORMETO.View.Pages.Devices.Sections.Lights.Cells
{
    /// <summary>
    /// View cell para la tabla de grupos de luces, que muestra la barra deslizable de intensidad luminosa 
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightGroupsDimViewCell : ViewCell
    {
        public LightGroupsDimViewCell()
        {
            // Loads the XAML. The slider's 0–100 range must match the 0 and 100 sent by the off
            // and full-on taps.
            InitializeComponent();
        }
    }
}
