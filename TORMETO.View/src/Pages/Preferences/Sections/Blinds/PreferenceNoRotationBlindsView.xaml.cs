/*
 * Blind preference section for the no-rotation configuration, built on a view model created from
 * the given id with BlindConfigurationEnum.None. After loading its XAML, it swaps in grid and
 * slider styles sized for the screen's form factor. It also forwards content-frame add and remove
 * events to the Slider's appearing and disappearing hooks.
 */
using TORMETO.Model;
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Sections.Blinds.Preferences;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences.Sections.Blinds
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PreferenceNoRotationBlindsView : BaseSectionView
	{
        static ILog Log => LogProvider.For<PreferenceNoRotationBlindsView>();

        /// <summary>
        /// The base style keys get overwritten in place by their Small or Large variants, so XAML
        /// refers only to these base names.
        /// </summary>
        const string GRID_STYLE = "CanvasGridStyle";
        const string GRID_STYLE_SMALL = "CanvasGridStyleSmall";
        const string GRID_STYLE_LARGE = "CanvasGridStyleLarge";

        const string SLIDER_STYLE = "BlindsLevelControlStyle";
        const string SLIDER_STYLE_SMALL = "BlindsLevelControlStyleSmall";
        const string SLIDER_STYLE_LARGE = "BlindsLevelControlStyleLarge";

        public PreferenceNoRotationBlindsView(Guid id) : base(new PreferenceBlindSectionViewModel(id, BlindConfigurationEnum.None))
        {
            // Set before InitializeComponent so elements created from XAML inherit the view model
            // as they load.
            BindingContext = ViewModel;
            InitializeComponent();
            
            // Resources is filled by InitializeComponent, so the swap must follow it; any other
            // form factor keeps the default styles.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All four keys must exist, otherwise nothing is replaced and the defaults stay,
                // without an error.
                if (Resources.ContainsKey(GRID_STYLE) && Resources.ContainsKey(GRID_STYLE_LARGE) &&
                    Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    Resources[GRID_STYLE] = Resources[GRID_STYLE_LARGE];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                if (Resources.ContainsKey(GRID_STYLE) && Resources.ContainsKey(GRID_STYLE_SMALL) &&
                    Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    Resources[GRID_STYLE] = Resources[GRID_STYLE_SMALL];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
                }
            }
        }

        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();
            // Base handling runs first, then the slider is told it is appearing;
            // OnRemovedFromContentFrame mirrors this with OnDisappearing.
            Slider.OnAppearing();
        }

        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();
            Slider.OnDisappearing();
        }
    }
}
