/*
 * Builds the analog fan preference section for one preference id. The constructor creates the
 * section's view model, binds to it and inflates the XAML. It then replaces four base styles with
 * their small or large variants to suit the device form factor. When the section is added to the
 * content frame, it reports the Tab inner section to the owner and starts the slider; on removal
 * it stops the slider.
 */
using System;
using Xamarin.Forms.Xaml;

using TORMETO.Model.Shared.Logging;
using TORMETO.View.Controls.Sliders;
using TORMETO.View.Services.Helpers;

using TORMETO.ViewModel.Sections.Fan.Preferences;

using TORMETO.Shared.Enums;

namespace TORMETO.View.Pages.Preferences.Sections.Fan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceFanAnalogView : BasePreferenceSectionView
    {
        #region Properties

        /// <summary>
        /// The logger is looked up again on every read rather than cached in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogProvider.For<PreferenceFanAnalogView>(); }
        }

        #endregion

        #region Constants

        /// <summary>
        /// In each group of three keys, the unsuffixed key is the entry that gets overwritten, and
        /// the SMALL and LARGE keys hold the values copied into it.
        /// </summary>
        private const string FRAME_STYLE = "FanImageFrameStyle";
        private const string FRAME_STYLE_SMALL = "FanImageFrameStyleSmall";
        private const string FRAME_STYLE_LARGE = "FanImageFrameStyleLarge";

        private const string ABSLAYOUT_STYLE = "FanAbsoluteLayoutImageContainerStyle";
        private const string ABSLAYOUT_STYLE_SMALL = "FanAbsoluteLayoutImageContainerStyleSmall";
        private const string ABSLAYOUT_STYLE_LARGE = "FanAbsoluteLayoutImageContainerStyleLarge";

        private const string IMAGE_STYLE = "FanImageStyle";
        private const string IMAGE_STYLE_SMALL = "FanImageStyleSmall";
        private const string IMAGE_STYLE_LARGE = "FanImageStyleLarge";

        private const string SLIDER_STYLE = "FanSliderStyle";
        private const string SLIDER_STYLE_SMALL = "FanSliderStyleSmall";
        private const string SLIDER_STYLE_LARGE = "FanSliderStyleLarge";

        #endregion

        public PreferenceFanAnalogView(Guid preferenceId, Action<InnerSectionEnum> innerSectionChangedCallback) : base(new PreferenceFanAnalogSectionViewModel(preferenceId), innerSectionChangedCallback)
        {
            // Set before InitializeComponent so the inflated elements already have the view model
            // as their context.
            BindingContext = ViewModel;

            // Must come before the style swap, because the resource dictionary is filled from the
            // XAML here.
            InitializeComponent();

            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // The swap happens only if all eight keys exist; if any one is missing, none of
                // the four styles change. Form factors other than Large and Small also keep the
                // base styles.
                if (Resources.ContainsKey(FRAME_STYLE) && Resources.ContainsKey(FRAME_STYLE_LARGE) &&
                    Resources.ContainsKey(ABSLAYOUT_STYLE) && Resources.ContainsKey(ABSLAYOUT_STYLE_LARGE) &&
                    Resources.ContainsKey(IMAGE_STYLE) && Resources.ContainsKey(IMAGE_STYLE_LARGE) &&
                    Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_LARGE)
                )
                {
                    Resources[FRAME_STYLE] = Resources[FRAME_STYLE_LARGE];
                    Resources[ABSLAYOUT_STYLE] = Resources[ABSLAYOUT_STYLE_LARGE];
                    Resources[IMAGE_STYLE] = Resources[IMAGE_STYLE_LARGE];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                if (Resources.ContainsKey(FRAME_STYLE) && Resources.ContainsKey(FRAME_STYLE_SMALL) &&
                    Resources.ContainsKey(ABSLAYOUT_STYLE) && Resources.ContainsKey(ABSLAYOUT_STYLE_SMALL) &&
                    Resources.ContainsKey(IMAGE_STYLE) && Resources.ContainsKey(IMAGE_STYLE_SMALL) &&
                    Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_SMALL)
                )
                {
                    Resources[FRAME_STYLE] = Resources[FRAME_STYLE_SMALL];
                    Resources[ABSLAYOUT_STYLE] = Resources[ABSLAYOUT_STYLE_SMALL];
                    Resources[IMAGE_STYLE] = Resources[IMAGE_STYLE_SMALL];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
                }
            }
        }

        #region OnAppearing

        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();

            // Tells the owner to show the Tab inner section each time this section is added.
            InnerSectionChangedCallback(InnerSectionEnum.Tab);
            // Slider is the element named in the XAML; its appearing and disappearing calls are
            // paired across these two hooks.
            Slider.OnAppearing();
        }

        #endregion

        #region OnDisappearing

        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();

            Slider.OnDisappearing();
        }

        #endregion
    }
}
