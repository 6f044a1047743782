/*
 * Builds the blind preferences section for the louvres-rotation-positive-rotation-raise-lower
 * configuration. The constructor makes a view model for the given id, binds it, loads the XAML,
 * and then swaps the grid and slider styles for large or small screens. Adding the view to or
 * removing it from the content frame starts or stops the slider.
 */
using System;
using TORMETO.View.Controls;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Sections.Blinds.Preferences;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Controls.Sliders;
using TORMETO.Shared.Enums;
using TORMETO.View.Services;

namespace TORMETO.View.Pages.Preferences.Sections.Blinds
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferencePositiveBlindsView : BaseSectionView
    {
        /// <summary>
        /// The unsuffixed keys are the ones replaced; the suffixed keys only supply the values
        /// copied into them.
        /// </summary>
        private const string GRID_STYLE = "CanvasGridStyle";
        private const string GRID_STYLE_SMALL = "CanvasGridStyleSmall";
        private const string GRID_STYLE_LARGE = "CanvasGridStyleLarge";
        private const string SLIDER_STYLE = "BlindsLevelControlStyle";
        private const string SLIDER_STYLE_SMALL = "BlindsLevelControlStyleSmall";
        private const string SLIDER_STYLE_LARGE = "BlindsLevelControlStyleLarge";

        /// <summary>
        /// The expression body calls LogProvider.For again on every access.
        /// </summary>
        private static ILog Log => LogProvider.For<PreferencePositiveBlindsView>();

        public PreferencePositiveBlindsView(Guid id) : base(new PreferenceBlindSectionViewModel(id, BlindConfigurationEnum.LouversRotationPositiveRotationRaiseLower))
        {
            // The binding context is set before InitializeComponent so the loaded XAML's bindings
            // find the view model as soon as they are created.
            this.BindingContext = ViewModel;

            InitializeComponent();

            // The resources exist only after InitializeComponent. All four keys are checked first,
            // so if any key is missing, or the form factor is neither Large nor Small, the default
            // styles stay.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large &&
                Resources.ContainsKey(GRID_STYLE) &&
                Resources.ContainsKey(GRID_STYLE_LARGE) && 
                Resources.ContainsKey(SLIDER_STYLE) &&
                Resources.ContainsKey(SLIDER_STYLE_LARGE) )
            {
                Resources[GRID_STYLE] = Resources[GRID_STYLE_LARGE];
                Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small &&
                     Resources.ContainsKey(GRID_STYLE) &&
                     Resources.ContainsKey(GRID_STYLE_SMALL) &&
                     Resources.ContainsKey(SLIDER_STYLE) &&
                     Resources.ContainsKey(SLIDER_STYLE_SMALL))
            {
                Resources[GRID_STYLE] = Resources[GRID_STYLE_SMALL];
                Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
            }
        }

        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();
            // The slider's appearing call follows the base handling, and OnRemovedFromContentFrame
            // mirrors it with OnDisappearing.
            Slider.OnAppearing();
        }

        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();
            Slider.OnDisappearing();
        }
    }
}
