/*
 * Loads this view's XAML at runtime into the instance, then assigns the Slider field from the
 * element named "Slider" in that markup.
 */
using TORMETO.View.Controls.Sliders;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences.Sections.Temperature
{
	public partial class PreferenceRelativeTemperatureView : BaseSectionView
	{
		private void __InitComponentRuntime()
		{
			Extensions.LoadFromXaml<PreferenceRelativeTemperatureView>(this, typeof(PreferenceRelativeTemperatureView));
			Slider = this.FindByName<StepSlider>("Slider");
		}
	}
}
