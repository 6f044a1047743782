/*
 * Code-behind for a blinds section view: it builds its own view model, binds to it and loads the
 * XAML, then replaces shared style resources with size-specific variants for the current form
 * factor. It passes the view's content-frame lifecycle on to the slider and navigates to the blind
 * group page when the detail image is tapped.
 */
using TORMETO.Shared.Enums;
using TORMETO.View.Controls.Sliders;
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Navigation;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Sections.Blinds.Devices.Global;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Blinds
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceGlobalBlindsPositiveRotationView : BaseSectionView
    {
        #region properties
        private static ILog Log
        {
            get
            {
                return LogProvider.For<DeviceGlobalBlindsPositiveRotationView>();
            }
        }
        #endregion
            #region constants
        /// <summary>
        /// Resource keys: each base key is overwritten with its Large or Small variant, so XAML
        /// that uses the base key gets the size-specific style.
        /// </summary>
        private const string STEP_PICKER_STYLE = "BlindsRotationControlStyle";
        private const string STEP_PICKER_STYLE_SMALL = "BlindsRotationControlStyleSmall";
        private const string GRID_STYLE = "CanvasGridStyle";
        private const string GRID_STYLE_SMALL = "CanvasGridStyleSmall";
        private const string GRID_STYLE_LARGE = "CanvasGridStyleLarge";
        private const string SLIDER_STYLE = "BlindsLevelControlStyle";
        private const string SLIDER_STYLE_SMALL = "BlindsLevelControlStyleSmall";
        private const string SLIDER_STYLE_LARGE = "BlindsLevelControlStyleLarge";

        #endregion

        #region constructor
        public DeviceGlobalBlindsPositiveRotationView() : base(new DeviceGlobalBlindsPositiveRotationSectionViewModel())
        {

            // The binding context is set before InitializeComponent, so the bindings the XAML
            // creates resolve against this view model from the start.
            this.BindingContext = this.ViewModel;
            InitializeComponent();

            // The swap runs after InitializeComponent, because only then does Resources hold the
            // styles declared in XAML. Any other form factor keeps the base styles.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All four keys must exist or nothing is swapped, which avoids a partial restyle.
                // Large does not change the step picker style.
                if (this.Resources.ContainsKey(GRID_STYLE) && this.Resources.ContainsKey(GRID_STYLE_LARGE)
                && this.Resources.ContainsKey(SLIDER_STYLE) && this.Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    this.Resources[GRID_STYLE] = this.Resources[GRID_STYLE_LARGE];
                    this.Resources[SLIDER_STYLE] = this.Resources[SLIDER_STYLE_LARGE];
                }

            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                // Small also replaces the step picker style, and it needs all six keys before it
                // swaps any.
                if (this.Resources.ContainsKey(STEP_PICKER_STYLE) && this.Resources.ContainsKey(STEP_PICKER_STYLE_SMALL)
                && this.Resources.ContainsKey(GRID_STYLE) && this.Resources.ContainsKey(GRID_STYLE_SMALL)
                && this.Resources.ContainsKey(SLIDER_STYLE) && this.Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {         
                    this.Resources[STEP_PICKER_STYLE] = this.Resources[STEP_PICKER_STYLE_SMALL];
                    this.Resources[GRID_STYLE] = this.Resources[GRID_STYLE_SMALL];
                    this.Resources[SLIDER_STYLE] = this.Resources[SLIDER_STYLE_SMALL];
                }
               
            }
           
        }
        #endregion
        #region Overrides
        public override void OnAddedToContentFrame()
        {
            // The base handling runs first, then the slider is told the view is showing. This
            // pairs with OnDisappearing below.
            base.OnAddedToContentFrame();
            Slider.OnAppearing();
        }
        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();
            Slider.OnDisappearing();
        }
        #endregion

        #region binding commands
       
        private async void GlobalBlindGroupDetailImage_Tapped(object sender, TouchedEventArgs e)
        {
            // The async void handler awaits navigation so that the page change completes within
            // the tap event.
            await MasterDetailNavigationManager.Instance.NavigateToDeviceBlindGroupPageAsync();
        }

        #endregion
    }
}
