/*
 * Shows the relative-temperature section of a preference screen, backed by a view model built from
 * the preference id it is given. At construction, after the XAML has loaded, it replaces eight
 * base style resources with their Large or Small variants, depending on the device form factor.
 * Every variant key is the base key plus a size suffix, so one naming pattern ties the XAML styles
 * to these constants. The view also tells its Slider control when it appears or disappears, by
 * overriding the content-frame add and remove hooks of BaseSectionView.
 */
using System;
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Sections.Temperature.Preferences;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences.Sections.Temperature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceRelativeTemperatureView : BaseSectionView
    {
        #region Private and Protected Members

        /// <summary>
        /// Each base resource key has a Small and a Large variant made by appending a suffix; for
        /// example, SLIDER_STYLE_LARGE evaluates to "SliderControlStyleLarge". The constructor
        /// needs all three keys of each group to exist in Resources.
        /// </summary>
        private const string TEMPERATURE_STACKLAYOUT_STYLE = "StackLayoutTemperatureStyle";
        private const string TEMPERATURE_STACKLAYOUT_STYLE_SMALL = TEMPERATURE_STACKLAYOUT_STYLE + "Small";
        private const string TEMPERATURE_STACKLAYOUT_STYLE_LARGE = TEMPERATURE_STACKLAYOUT_STYLE + "Large";
        private const string CURRENT_TEMPERATURE_LABEL_STYLE = "NoFontPaddingLabelCurrentTemperatureValueStyle";
        private const string CURRENT_TEMPERATURE_LABEL_STYLE_SMALL = CURRENT_TEMPERATURE_LABEL_STYLE + "Small";
        private const string CURRENT_TEMPERATURE_LABEL_STYLE_LARGE = CURRENT_TEMPERATURE_LABEL_STYLE + "Large";
        private const string CURRENT_TEMPERATURE_UNIT_LABEL_STYLE = "LabelCurrentTemperatureUnitStyle";
        private const string CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_SMALL = CURRENT_TEMPERATURE_UNIT_LABEL_STYLE + "Small";
        private const string CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_LARGE = CURRENT_TEMPERATURE_UNIT_LABEL_STYLE + "Large";
        private const string CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE = "LabelCurrentTemperatureDecimalStyle";
        private const string CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL = CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE + "Small";
        private const string CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE = CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE + "Large";
        private const string LIVE_TEMPERATURE_LABEL_STYLE = "NoFontPaddingLabelLiveTemperatureSetpointStyle";
        private const string LIVE_TEMPERATURE_LABEL_STYLE_SMALL = LIVE_TEMPERATURE_LABEL_STYLE + "Small";
        private const string LIVE_TEMPERATURE_LABEL_STYLE_LARGE = LIVE_TEMPERATURE_LABEL_STYLE + "Large";
        private const string LIVE_TEMPERATURE_UNIT_LABEL_STYLE = "LabelLiveTemperatureUnitStyle";
        private const string LIVE_TEMPERATURE_UNIT_LABEL_STYLE_SMALL = LIVE_TEMPERATURE_UNIT_LABEL_STYLE + "Small";
        private const string LIVE_TEMPERATURE_UNIT_LABEL_STYLE_LARGE = LIVE_TEMPERATURE_UNIT_LABEL_STYLE + "Large";
        private const string LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE = "LabelLiveTemperatureSetpointDecimalStyle";
        private const string LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL = LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE + "Small";
        private const string LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE = LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE + "Large";
        private const string SLIDER_STYLE = "SliderControlStyle";
        private const string SLIDER_STYLE_SMALL = SLIDER_STYLE + "Small";
        private const string SLIDER_STYLE_LARGE = SLIDER_STYLE + "Large";

        #endregion

        #region Private Properties

        /// <summary>
        /// Because this is an expression-bodied property rather than a stored field,
        /// LogProvider.For is called again on every access.
        /// </summary>
        private static ILog Log => LogProvider.For<PreferenceRelativeTemperatureView>();

        #endregion

        #region Constructors

        /// <summary>
        /// The view model is created here and handed to the base class, which exposes it as
        /// ViewModel; preferenceId only reaches the view model.
        /// </summary>
        public PreferenceRelativeTemperatureView(Guid preferenceId) : base(new PreferenceRelativeTemperatureSectionViewModel(preferenceId))
        {
            // The binding context is set before InitializeComponent, so elements created while the
            // XAML loads inherit the view model as soon as they are built.
            BindingContext = ViewModel;

            // InitializeComponent fills the Resources dictionary from the XAML, so the ContainsKey
            // checks and style swaps below can only find their keys after this call.
            InitializeComponent();

            // Only the Large and Small form factors change anything; any other FormFactorEnum
            // value keeps the base styles exactly as the XAML defines them.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All sixteen keys (eight base, eight Large) must be present before anything is
                // replaced. If even one is missing, none of the styles change, so a Large layout
                // never ends up half applied.
                if (Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE) &&
                    Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE_LARGE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(SLIDER_STYLE) &&
                    Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    // Each base key is made to point at the same object stored under its Large
                    // key, and the Large entries stay in the dictionary. Adding a new styled
                    // element therefore means adding a constant triple, a pair of ContainsKey
                    // checks and one assignment here.
                    Resources[TEMPERATURE_STACKLAYOUT_STYLE] = Resources[TEMPERATURE_STACKLAYOUT_STYLE_LARGE];
                    Resources[CURRENT_TEMPERATURE_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_LABEL_STYLE_LARGE];
                    Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_LARGE];
                    Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE];
                    Resources[LIVE_TEMPERATURE_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_LABEL_STYLE_LARGE];
                    Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE_LARGE];
                    Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                // This mirrors the Large branch with the Small keys, using the same all-or-nothing
                // rule across its sixteen lookups.
                if (Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE) &&
                    Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE_SMALL) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(SLIDER_STYLE) &&
                    Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    // The base keys take the Small style objects. Because the form-factor checks
                    // are if/else, at most one branch runs, so Large and Small assignments never
                    // overwrite each other.
                    Resources[TEMPERATURE_STACKLAYOUT_STYLE] = Resources[TEMPERATURE_STACKLAYOUT_STYLE_SMALL];
                    Resources[CURRENT_TEMPERATURE_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_LABEL_STYLE_SMALL];
                    Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_SMALL];
                    Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL];
                    Resources[LIVE_TEMPERATURE_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_LABEL_STYLE_SMALL];
                    Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE_SMALL];
                    Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The base hook runs first, and then the slider is told it is appearing, so the slider
        /// reacts only after the base class has handled being added to the content frame.
        /// </summary>
        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();

            Slider.OnAppearing();
        }

        /// <summary>
        /// This is the counterpart of OnAddedToContentFrame: the base removal logic runs first, and
        /// then the slider gets its disappearing notice, keeping each OnAppearing call paired with
        /// an OnDisappearing call.
        /// </summary>
        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();

            Slider.OnDisappearing();
        }

        #endregion
    }
}
