/*
 * Builds the preference screen that edits the absolute temperature of one preference, identified
 * by its ID. The constructor creates the section view model from that ID, binds it and loads the
 * XAML. On a large or small form factor it then swaps a set of named styles in the view's resource
 * dictionary for their sized variants, and other form factors keep the default styles. The
 * visibility hooks pass appearing and disappearing on to the Slider element after the base class
 * has handled them.
 */
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Sections.Temperature.Preferences;
using System;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences.Sections.Temperature
{
    /// <summary>
    /// preference absolute temperature vlist view.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferenceAbsoluteTemperatureView : BaseSectionView
    {
        #region Attributes

        /// <summary>
        /// The style keys come in groups of three: the unsuffixed key is the one overwritten at
        /// construction, and the Small and Large keys are only read as sources for it. Each name
        /// must match a key in the view's resource dictionary exactly, or the all-keys-present
        /// check in the constructor fails and no style is swapped.
        /// </summary>
        private const string TEMPERATURE_STACKLAYOUT_STYLE = "StackLayoutTemperatureStyle";
        private const string TEMPERATURE_STACKLAYOUT_STYLE_SMALL = "StackLayoutTemperatureStyleSmall";
        private const string TEMPERATURE_STACKLAYOUT_STYLE_LARGE = "StackLayoutTemperatureStyleLarge";

        private const string CURRENT_TEMPERATURE_LABEL_STYLE = "NoFontPaddingLabelCurrentTemperatureValueStyle";
        private const string CURRENT_TEMPERATURE_LABEL_STYLE_SMALL = "NoFontPaddingLabelCurrentTemperatureValueStyleSmall";
        private const string CURRENT_TEMPERATURE_LABEL_STYLE_LARGE = "NoFontPaddingLabelCurrentTemperatureValueStyleLarge";

        private const string CURRENT_TEMPERATURE_UNIT_LABEL_STYLE = "LabelCurrentTemperatureUnitStyle";
        private const string CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_SMALL = "LabelCurrentTemperatureUnitStyleSmall";
        private const string CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_LARGE = "LabelCurrentTemperatureUnitStyleLarge";

        private const string CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE = "LabelCurrentTemperatureDecimalStyle";
        private const string CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL = "LabelCurrentTemperatureDecimalStyleSmall";
        private const string CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE = "LabelCurrentTemperatureDecimalStyleLarge";

        private const string LIVE_TEMPERATURE_LABEL_STYLE = "NoFontPaddingLabelLiveTemperatureSetpointStyle";
        private const string LIVE_TEMPERATURE_LABEL_STYLE_SMALL = "NoFontPaddingLabelLiveTemperatureSetpointStyleSmall";
        private const string LIVE_TEMPERATURE_LABEL_STYLE_LARGE = "NoFontPaddingLabelLiveTemperatureSetpointStyleLarge";

        private const string LIVE_TEMPERATURE_UNIT_LABEL_STYLE = "LabelLiveTemperatureUnitStyle";
        private const string LIVE_TEMPERATURE_UNIT_LABEL_STYLE_SMALL = "LabelLiveTemperatureUnitStyleSmall";
        private const string LIVE_TEMPERATURE_UNIT_LABEL_STYLE_LARGE = "LabelLiveTemperatureUnitStyleLarge";

        private const string LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE = "LabelLiveTemperatureSetpointDecimalStyle";
        private const string LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL = "LabelLiveTemperatureSetpointDecimalStyleSmall";
        private const string LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE = "LabelLiveTemperatureSetpointDecimalStyleLarge";

        private const string SLIDER_STYLE = "SliderControlStyle";
        private const string SLIDER_STYLE_SMALL = "SliderControlStyleSmall";
        private const string SLIDER_STYLE_LARGE = "SliderControlStyleLarge";

        #endregion

        /// <summary>
        /// Built anew through LogProvider.For on each access rather than cached in a field.
        /// </summary>
        private static ILog Log => LogProvider.For<PreferenceAbsoluteTemperatureView>();

        /// <summary>
        /// Preference absolute temperature view constructor.
        /// </summary>
        /// <param name="preferenceId">ID of the preference to edit.</param>
        public PreferenceAbsoluteTemperatureView(Guid preferenceId)
            : base(new PreferenceAbsoluteTemperatureSectionViewModel(preferenceId))
        {
            // Set before InitializeComponent so that bindings created while the XAML loads already
            // have the view model as their source.
            BindingContext = ViewModel;
            InitializeComponent();

            // Assign resources according to device
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All sixteen keys, the eight defaults and their eight Large variants, must be
                // present before any style is touched. If even one is missing, the whole swap is
                // skipped and the view keeps every default style, so the view never shows a mix of
                // sizes. Reading a missing key through the indexer would also throw, and this
                // check avoids that.
                if (Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE)
                    && Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE_LARGE)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE_LARGE)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_LARGE)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE_LARGE)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE_LARGE)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE)
                    && Resources.ContainsKey(SLIDER_STYLE)
                    && Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    // Each assignment stores the Large style object under the default key. For
                    // example, "StackLayoutTemperatureStyle" afterwards yields what
                    // "StackLayoutTemperatureStyleLarge" holds. This runs after
                    // InitializeComponent, so only lookups resolved from here on, such as dynamic
                    // resource references, see the swapped styles.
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
                // This is the same all-or-nothing check as the Large branch, using the Small
                // variants. It is reached only when the form factor is Small, and any form factor
                // other than Large or Small skips both branches and keeps the defaults.
                if (Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE)
                    && Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE_SMALL)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE_SMALL)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_SMALL)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE)
                    && Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE_SMALL)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE_SMALL)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE)
                    && Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL)
                    && Resources.ContainsKey(SLIDER_STYLE)
                    && Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    // This mirrors the Large swap: for example, "SliderControlStyle" now yields
                    // the style stored under "SliderControlStyleSmall". Default styles whose Small
                    // counterpart was missing are never partly replaced, because the guard above
                    // rejected the whole set.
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

        /// <summary>
        /// called when the view is now visible on screen
        /// </summary>
        public override void OnAddedToContentFrame()
        {
            // The base class handles being added to the content frame first, and only then is the
            // slider told it is appearing.
            base.OnAddedToContentFrame();

            // call slider onAppearing
            Slider.OnAppearing();
        }

        /// <summary>
        /// called when the view is no longer on screen.
        /// </summary>
        public override void OnRemovedFromContentFrame()
        {
            // This mirrors OnAddedToContentFrame: the base class runs first, then the slider gets
            // OnDisappearing. Each OnAppearing call made when the view was added is therefore
            // matched by this call when it is removed.
            base.OnRemovedFromContentFrame();

            // call slider onDisappearing
            Slider.OnDisappearing();
        }
    }
}
