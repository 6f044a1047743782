/*
 * Builds the lights preferences section on top of a view model created for the given id, and on
 * large or small screens replaces the default bulb image and slider styles in its resources with
 * size-specific ones. Each time the section is placed in the content frame, it reports the
 * LightsOff inner section through the callback and tells the slider it is appearing. On removal,
 * it tells the slider it is disappearing.
 */
using TORMETO.Shared.Enums;
using TORMETO.View.Controls.Sliders;
using TORMETO.View.Extensions;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Sections.Lights.Preferences;
using System;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences.Sections.Lights
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceLightsView : BasePreferenceSectionView
    {
        private const string IMAGE_STYLE = "LightBulbImageStyle";
        private const string IMAGE_STYLE_SMALL = "LightBulbImageStyleSmall";
        private const string IMAGE_STYLE_LARGE = "LightBulbImageStyleLarge";
        private const string SLIDER_STYLE = "LightSliderStyle";
        private const string SLIDER_STYLE_SMALL = "LightSliderStyleSmall";
        private const string SLIDER_STYLE_LARGE = "LightSliderStyleLarge";

        private static ILog Log => LogProvider.For<PreferenceLightsView>();

        public PreferenceLightsView(Guid id, Action<InnerSectionEnum> innerSectionChangedCallback) : base(new PreferenceLightSectionViewModel(id), innerSectionChangedCallback)
        {
            // The binding context is set before InitializeComponent so that XAML bindings see the
            // view model as soon as they are created.
            BindingContext = ViewModel;
            InitializeComponent();

            // Any form factor other than Large or Small keeps the default styles.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All four keys must exist; the indexer throws on a missing key, so if one is
                // absent the defaults stay untouched.
                if (Resources.ContainsKey(IMAGE_STYLE) && Resources.ContainsKey(IMAGE_STYLE_LARGE) && Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    Resources[IMAGE_STYLE] = Resources[IMAGE_STYLE_LARGE];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                if (Resources.ContainsKey(IMAGE_STYLE) && Resources.ContainsKey(IMAGE_STYLE_SMALL) && Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    Resources[IMAGE_STYLE] = Resources[IMAGE_STYLE_SMALL];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
                }
            }
        }

        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();

            // This runs on every add, so the callback hears LightsOff each time this section is
            // shown.
            InnerSectionChangedCallback(InnerSectionEnum.LightsOff);

            Slider.OnAppearing();
        }

        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();

            // This is the counterpart to the OnAppearing call made when the section is added.
            Slider.OnDisappearing();
        }
    }
}
