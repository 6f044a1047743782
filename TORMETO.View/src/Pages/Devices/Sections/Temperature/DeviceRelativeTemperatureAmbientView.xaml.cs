/*
 * Builds the relative ambient temperature section: it hands a new
 * DeviceRelativeTemperatureAmbientSectionViewModel to the base view, makes the inherited ViewModel
 * the binding context, loads the XAML and then adapts its styles to the device's form factor. On
 * Large or Small screens each base style key in the page's Resources is overwritten with the style
 * stored under its matching Large or Small key, so later lookups of the base key return the sized
 * variant. Any other form factor keeps the base styles. Content-frame added and removed
 * notifications are passed on to the Slider as appearing and disappearing.
 */
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Sections.Temperature.Devices.Relative;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Temperature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceRelativeTemperatureAmbientView : BaseSectionView
    {
        /// <summary>
        /// Each group pairs a base style key with Small and Large variants; the strings must equal
        /// keys in this page's Resources, otherwise the constructor's ContainsKey guard skips the
        /// whole swap for that form factor.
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

        /// <summary>
        /// Returns a logger scoped to this view type, fetched from LogProvider on every access
        /// rather than stored in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogProvider.For<DeviceRelativeTemperatureAmbientView>(); }
        }

        /// <summary>
        /// The view model is created here and passed to the base class, so each instance of this
        /// view gets its own view model.
        /// </summary>
        public DeviceRelativeTemperatureAmbientView() : base(
            new DeviceRelativeTemperatureAmbientSectionViewModel())
        {
            // The binding context is set before InitializeComponent, so bindings created while the
            // XAML loads resolve against the view model straight away.
            BindingContext = ViewModel;
            // Resources is filled while the XAML loads, so this call has to come before the style
            // swap below; swapping earlier would find no keys and change nothing.
            InitializeComponent();

            // Only the Large and Small values change anything; every other form factor falls
            // through both branches and leaves the base styles as loaded.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All sixteen keys must be present before any swap happens, so either every style
                // switches to Large or none does; reading a missing key through the indexer would
                // throw.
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
                    // For example, after this line Resources["StackLayoutTemperatureStyle"] refers
                    // to the same Style object as Resources["StackLayoutTemperatureStyleLarge"];
                    // the Large key itself stays in the dictionary unchanged.
                    Resources[TEMPERATURE_STACKLAYOUT_STYLE] =
                        Resources[TEMPERATURE_STACKLAYOUT_STYLE_LARGE];
                    Resources[CURRENT_TEMPERATURE_LABEL_STYLE] =
                        Resources[CURRENT_TEMPERATURE_LABEL_STYLE_LARGE];
                    Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE] =
                        Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_LARGE];
                    Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE] =
                        Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE];
                    Resources[LIVE_TEMPERATURE_LABEL_STYLE] =
                        Resources[LIVE_TEMPERATURE_LABEL_STYLE_LARGE];
                    Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE] =
                        Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE_LARGE];
                    Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE] =
                        Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE];
                    // The slider style swaps along with the rest, so the Slider's look follows the
                    // same form factor as the temperature labels.
                    Resources[SLIDER_STYLE] =
                        Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                // Mirrors the Large branch with the Small keys and keeps the same all-or-nothing
                // rule: one missing key leaves every base style in place.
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
                    // Each assignment copies a reference into the base key, so the Small style
                    // object ends up stored under two keys.
                    Resources[TEMPERATURE_STACKLAYOUT_STYLE] =
                        Resources[TEMPERATURE_STACKLAYOUT_STYLE_SMALL];
                    Resources[CURRENT_TEMPERATURE_LABEL_STYLE] =
                        Resources[CURRENT_TEMPERATURE_LABEL_STYLE_SMALL];
                    Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE] =
                        Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_SMALL];
                    Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE] =
                        Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL];
                    Resources[LIVE_TEMPERATURE_LABEL_STYLE] =
                        Resources[LIVE_TEMPERATURE_LABEL_STYLE_SMALL];
                    Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE] =
                        Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE_SMALL];
                    Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE] =
                        Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL];
                    Resources[SLIDER_STYLE] =
                        Resources[SLIDER_STYLE_SMALL];
                }
            }
        }

        /// <summary>
        /// The base handler runs first, then the Slider is told it is appearing; this pairs with
        /// OnRemovedFromContentFrame, which sends the matching disappearing call.
        /// </summary>
        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();

            Slider.OnAppearing();
        }

        /// <summary>
        /// The base handler runs before the Slider's disappearing call, the same order as in
        /// OnAddedToContentFrame, so every added-and-removed cycle reaches the Slider as an
        /// appearing and disappearing pair.
        /// </summary>
        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();

            Slider.OnDisappearing();
        }
    }
}
