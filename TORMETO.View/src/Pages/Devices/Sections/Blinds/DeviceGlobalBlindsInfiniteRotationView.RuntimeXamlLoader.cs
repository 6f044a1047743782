/*
 * Builds this view from its XAML markup at runtime, then looks up the StepSlider named "Slider"
 * and stores it in the Slider member.
 */
using System.CodeDom.Compiler;
using TORMETO.View.Controls.Sliders;
using TORMETO.ViewModel.Sections.Blinds.Devices.Global;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Blinds {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	[XamlFilePath("Pages\\Devices\\Sections\\Blinds\\DeviceGlobalBlindsInfiniteRotationView.xaml")]
	public partial class DeviceGlobalBlindsInfiniteRotationView : BaseSectionView {

		private void __InitComponentRuntime()
		{
			LoadFromXaml(typeof(DeviceGlobalBlindsInfiniteRotationView));
			// This lookup must follow LoadFromXaml, since named elements exist only after the
			// markup is loaded.
			Slider = this.FindByName<StepSlider > ("Slider");
		}
	}
}
