/*
 * A Xamarin.Forms code-behind for a relative-temperature section that creates its own view model
 * and makes it the binding source. During construction it picks style sizes for the screen form
 * factor. For the Large and Small form factors, each base style key in the view's Resources is
 * overwritten with the matching size variant, so later lookups of the base key return the variant.
 * The swap runs only if every base and variant key for that form factor is present, and other form
 * factors keep the base styles. When the view is added to or removed from the content frame, the
 * base lifecycle runs first and then the Slider is told it is appearing or disappearing.
 */
using TORMETO.ViewModel.Sections.Temperature.Devices.Relative;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.Shared.Enums;

namespace TORMETO.View.Pages.Devices.Sections.Temperature
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeviceRelativeTemperatureNoAmbientView : BaseSectionView
	{

        #region Private Member Variables

        /// <summary>
        /// Each style comes as a triple of keys: a base key and its Small and Large variants. The
        /// constructor copies the value stored under a variant key over the base key, so all three
        /// names must exist in Resources for the swap to happen.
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

        /// <summary>
        /// The absolute and relative slider styles are resized along with the temperature text
        /// styles, so text and sliders change size together.
        /// </summary>
        private const string ABS_SLIDER_STYLE = "SliderControlStyle";
        private const string ABS_SLIDER_STYLE_SMALL = "SliderControlStyleSmall";
        private const string ABS_SLIDER_STYLE_LARGE = "SliderControlStyleLarge";

        private const string REL_SLIDER_STYLE = "RelativeSliderControlStyle";
        private const string REL_SLIDER_STYLE_SMALL = "RelativeSliderControlStyleSmall";
        private const string REL_SLIDER_STYLE_LARGE = "RelativeSliderControlStyleLarge";

        #endregion Private Member Variables

        #region Private Properties

        /// <summary>
        /// A new logger is requested from LogProvider on every read of this property instead of
        /// being kept in a field.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogProvider.For<DeviceRelativeTemperatureNoAmbientView>();
            }
        }

        #endregion Private Properties

        #region Constructors

        /// <summary>
        /// Each view instance builds its own view model and hands it to the base class, which
        /// exposes it as ViewModel.
        /// </summary>
        public DeviceRelativeTemperatureNoAmbientView() : base(new DeviceRelativeTemperatureNoAmbientSectionViewModel())
		{
            // Setting the binding context before InitializeComponent means the bindings created
            // while the XAML loads already have the view model as their source.
            BindingContext = ViewModel;

			// Loading the XAML fills Resources with the style entries, so the ContainsKey checks
			// below only make sense after this call.
			InitializeComponent();

            // The form factor is read once here. If it changes later, the swap does not run again.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All eighteen Large-path keys must be present. If any one is missing, no style is
                // replaced, so the view never mixes sizes, and the indexer reads below cannot
                // throw for an absent key.
                if (Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE_LARGE) && 
                    Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE) &&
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
                    Resources.ContainsKey(ABS_SLIDER_STYLE) &&
                    Resources.ContainsKey(ABS_SLIDER_STYLE_LARGE) &&
                    Resources.ContainsKey(REL_SLIDER_STYLE) &&
                    Resources.ContainsKey(REL_SLIDER_STYLE_LARGE)
                    )
                {
                    // After this step the base key and the Large key refer to the same style
                    // object. For example, a lookup of
                    // NoFontPaddingLabelCurrentTemperatureValueStyle now yields the Large label
                    // style, and the original base style can no longer be reached by its key in
                    // this view.
                    Resources[TEMPERATURE_STACKLAYOUT_STYLE] = Resources[TEMPERATURE_STACKLAYOUT_STYLE_LARGE];
                    Resources[CURRENT_TEMPERATURE_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_LABEL_STYLE_LARGE];
                    Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_LARGE];
                    Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE];
                    Resources[LIVE_TEMPERATURE_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_LABEL_STYLE_LARGE];
                    Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE_LARGE];
                    Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE];
                    Resources[ABS_SLIDER_STYLE] = Resources[ABS_SLIDER_STYLE_LARGE];
                    Resources[REL_SLIDER_STYLE] = Resources[REL_SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                // The Small path needs the same eighteen-key check, listed in a different order.
                // Because the conditions are joined with &&, the order does not change the result.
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
                    Resources.ContainsKey(ABS_SLIDER_STYLE) &&
                    Resources.ContainsKey(ABS_SLIDER_STYLE_SMALL) &&
                    Resources.ContainsKey(REL_SLIDER_STYLE) &&
                    Resources.ContainsKey(REL_SLIDER_STYLE_SMALL)
                    )
                {
                    // This branch mirrors the Large branch, pointing each base key at its Small
                    // variant.
                    Resources[TEMPERATURE_STACKLAYOUT_STYLE] = Resources[TEMPERATURE_STACKLAYOUT_STYLE_SMALL];
                    Resources[CURRENT_TEMPERATURE_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_LABEL_STYLE_SMALL];
                    Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_SMALL];
                    Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE] = Resources[CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL];
                    Resources[LIVE_TEMPERATURE_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_LABEL_STYLE_SMALL];
                    Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_UNIT_LABEL_STYLE_SMALL];
                    Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE] = Resources[LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL];
                    Resources[ABS_SLIDER_STYLE] = Resources[ABS_SLIDER_STYLE_SMALL];
                    Resources[REL_SLIDER_STYLE] = Resources[REL_SLIDER_STYLE_SMALL];
                }
            }

        }

        /// <summary>
        /// The base class handles being added to the content frame first, and then the Slider gets
        /// its appearing notification.
        /// </summary>
        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();
            Slider.OnAppearing();
        }

        /// <summary>
        /// This is the counterpart of OnAddedToContentFrame. Each removal gives the Slider a
        /// disappearing call after the base class has run, so the appearing and disappearing calls
        /// come in pairs.
        /// </summary>
        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();
            Slider.OnDisappearing();
        }

        #endregion Constructors
    }
}
