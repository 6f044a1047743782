/*
 * Builds the absolute-temperature section without an ambient value, binds it to a new section view
 * model, and adapts its look to the screen size. After the XAML is loaded, the constructor checks
 * the device form factor and, for large or small screens, points eight base style keys at their
 * size-specific variants. The two content-frame overrides forward the frame lifecycle to the
 * Slider element, so it is told when the section appears and disappears.
 */
using System.CodeDom.Compiler;
using TORMETO.ViewModel.Sections.Temperature.Devices.Absolute;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;

namespace TORMETO.View.Pages.Devices.Sections.Temperature
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeviceAbsoluteTemperatureNoAmbientView : BaseSectionView
	{
        /// <summary>
        /// Each group of three names a base style and its small and large variants. Only the base
        /// key is overwritten at run time, and the variant keys are read as sources. A new group
        /// needs its key checks and assignments in both branches of the constructor.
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

        private static ILog Log
        {
            // A logger scoped to this view type, fetched from LogProvider again on each access
            // rather than stored in a field.
            get { return LogProvider.For<DeviceAbsoluteTemperatureNoAmbientView>(); }
        }

        /// <summary>
        /// The base class receives a fresh view model, so each view instance has its own section
        /// state.
        /// </summary>
        public DeviceAbsoluteTemperatureNoAmbientView()
            : base(new DeviceAbsoluteTemperatureNoAmbientSectionViewModel())
        {
            // The binding context is set before InitializeComponent, so bindings declared in the
            // XAML find the view model as soon as they are created.
            BindingContext = ViewModel;

            // This loads the XAML, including the page's Resources. The style keys checked below
            // only exist after this call, so the resizing must come after it.
            InitializeComponent();

            // Large is handled here and Small in the else branch. Any other form factor matches
            // neither, so the base styles from the XAML stay as they are.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // This is an all-or-nothing guard: all 16 keys (8 base styles and their 8 large
                // variants) must be present. If even one is missing, nothing is swapped, so the
                // view never mixes large and default styles.
                if (Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE) && Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE_LARGE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    // Each base key is given the large variant's style object. Static lookups were
                    // already resolved in InitializeComponent, so only references that resolve
                    // these keys dynamically pick up the change.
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
            else
            {
                // The Small check sits inside the same condition as the 16 key checks. If the form
                // factor is not Small, or any small key is missing, every default style is kept.
                if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small && Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE) && Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE_SMALL) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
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
        /// This runs when the section is placed in a content frame. The base handling runs first,
        /// then the slider is notified.
        /// </summary>
        public override void OnAddedToContentFrame()
		{
			base.OnAddedToContentFrame();

            // The Slider element gets its appearing call only once the base class has finished its
            // own frame handling.
            Slider.OnAppearing();
		}

		/// <summary>
		/// This mirrors OnAddedToContentFrame: the base handling runs first, then the slider is
		/// told that the section is leaving the frame.
		/// </summary>
		public override void OnRemovedFromContentFrame()
		{
			base.OnRemovedFromContentFrame();

            // This pairs with the OnAppearing call above. Each removal from the frame sends the
            // slider one disappearing call to match its earlier appearing call.
            Slider.OnDisappearing();
		}
	}
}
