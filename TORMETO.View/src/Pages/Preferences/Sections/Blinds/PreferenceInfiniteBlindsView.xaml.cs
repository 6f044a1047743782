/*
 * Hosts a blinds preference section whose view model is built from the given id and the
 * louvers-rotation, infinite-rotation, raise/lower configuration. After the XAML loads, the
 * constructor swaps the default grid and slider styles for large or small variants, depending on
 * the screen form factor. Any other form factor keeps the defaults. Being added to or removed from
 * the content frame runs the base handling first and then tells the Slider control it is appearing
 * or disappearing.
 */
using System;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Sections.Blinds.Preferences;
using Xamarin.Forms.Xaml;
using TORMETO.Shared.Enums;

namespace TORMETO.View.Pages.Preferences.Sections.Blinds
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceInfiniteBlindsView : BaseSectionView
    {

        /// <summary>
        /// Keys in this page's Resources. The unsuffixed keys get overwritten with a suffixed
        /// variant during construction.
        /// </summary>
        private const string GRID_STYLE = "CanvasGridStyle";
        private const string GRID_STYLE_SMALL = "CanvasGridStyleSmall";
        private const string GRID_STYLE_LARGE = "CanvasGridStyleLarge";

        private const string SLIDER_STYLE = "BlindsLevelControlStyle";
        private const string SLIDER_STYLE_SMALL = "BlindsLevelControlStyleSmall";
        private const string SLIDER_STYLE_LARGE = "BlindsLevelControlStyleLarge";

        private static ILog Log
        {
            get { return LogProvider.For<PreferenceInfiniteBlindsView>(); }
        }

        public PreferenceInfiniteBlindsView(Guid id) : base(new PreferenceBlindSectionViewModel(id, BlindConfigurationEnum.LouversRotationInfiniteRotationRaiseLower))
        {
            // The binding context is set before InitializeComponent, so the view model is already
            // in place when the XAML is loaded.
            BindingContext = ViewModel;
            InitializeComponent();

            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // The swap happens only when all four keys exist. If any is missing, both default
                // styles stay unchanged.
                if (Resources.ContainsKey(GRID_STYLE) && Resources.ContainsKey(GRID_STYLE_LARGE) && Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    Resources[GRID_STYLE] = Resources[GRID_STYLE_LARGE];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                if (Resources.ContainsKey(GRID_STYLE) && Resources.ContainsKey(GRID_STYLE_SMALL) && Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    Resources[GRID_STYLE] = Resources[GRID_STYLE_SMALL];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
                }
            }
        }

        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();
            Slider.OnAppearing();
        }

        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();
            Slider.OnDisappearing();
        }
    }
}
