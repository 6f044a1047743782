/*
 * Builds the global lights section, binding it to a new DeviceGlobalLightsViewModel and, once the
 * XAML is loaded, swapping its bulb image and slider styles to match the screen form factor.
 * Adding the view to or removing it from the content frame starts or stops the slider, and tapping
 * the group detail image navigates to the device light group page.
 */
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Navigation;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Sections.Lights.Devices.Global;
using TORMETO.Shared.Enums;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Lights
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceGlobalLightsView : BaseSectionView
    {
        /// <summary>
        /// Base keys that the section reads, with small and large variants that replace them per
        /// form factor.
        /// </summary>
        private const string IMAGE_STYLE = "GlobalLightBulbImageStyle";
        private const string IMAGE_STYLE_SMALL = "GlobalLightBulbImageStyleSmall";
        private const string IMAGE_STYLE_LARGE = "GlobalLightBulbImageStyleLarge";
        private const string SLIDER_STYLE = "GlobalLightSliderStyle";
        private const string SLIDER_STYLE_SMALL = "GlobalLightSliderStyleSmall";
        private const string SLIDER_STYLE_LARGE = "GlobalLightSliderStyleLarge";

        private static ILog Log => LogProvider.For<DeviceGlobalLightsView>();

        public DeviceGlobalLightsView() : base(new DeviceGlobalLightsViewModel())
        {
            // Set before InitializeComponent so the XAML bindings resolve against the view model
            // from the start.
            this.BindingContext = this.ViewModel;

            InitializeComponent();

            // Any form factor other than Large or Small keeps the base styles as defined.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All four keys must exist, or neither style is replaced, so a partial set never
                // mixes sizes.
                if (this.Resources.ContainsKey(IMAGE_STYLE) && this.Resources.ContainsKey(IMAGE_STYLE_LARGE) && this.Resources.ContainsKey(SLIDER_STYLE) && this.Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    // Overwrites the base entries, so lookups by IMAGE_STYLE and SLIDER_STYLE
                    // return the large variants.
                    this.Resources[IMAGE_STYLE] = this.Resources[IMAGE_STYLE_LARGE];
                    this.Resources[SLIDER_STYLE] = this.Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                if (this.Resources.ContainsKey(IMAGE_STYLE) && this.Resources.ContainsKey(IMAGE_STYLE_SMALL) && this.Resources.ContainsKey(SLIDER_STYLE) && this.Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    this.Resources[IMAGE_STYLE] = this.Resources[IMAGE_STYLE_SMALL];
                    this.Resources[SLIDER_STYLE] = this.Resources[SLIDER_STYLE_SMALL];
                }
            }
        }

        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();
            // Paired with OnDisappearing in OnRemovedFromContentFrame, so the slider runs only
            // while the section is in the frame.
            this.Slider.OnAppearing();
        }

        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();
            this.Slider.OnDisappearing();
        }

        private async void GlobalLightGroupDetailImage_Tapped(object sender, TouchedEventArgs e)
        {
            // Awaited inside an async void handler, because a tap event cannot return a Task.
            await MasterDetailNavigationManager.Instance.NavigateToDeviceLightGroupPageAsync();
        }
    }
}
