/*
 * Code-behind for an ambient absolute-temperature section view. The constructor creates its own
 * section view model, makes it the binding context, loads the XAML, and then picks a style set by
 * form factor: on large or small screens it overwrites each default style key with its
 * size-specific variant. Any other form factor keeps the defaults. Afterwards, the content-frame
 * lifecycle calls are forwarded to the view's Slider so it can start and stop its own work while
 * the section is shown.
 */
using TORMETO.View.Controls;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Sections.Temperature.Devices.Absolute;
using TORMETO.Shared.Enums;
using TORMETO.ViewModel;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Temperature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceAbsoluteTemperatureAmbientView : BaseSectionView
    {
        /// <summary>
        /// The style keys come in groups of three: a default key and its Small and Large variants.
        /// The constructor only writes to the default key and only reads the two variants.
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
        /// A logger for this type is requested from LogProvider every time this property is read.
        /// It is not cached in a field.
        /// </summary>
        private static ILog Log => LogProvider.For<DeviceAbsoluteTemperatureAmbientView>();

        public DeviceAbsoluteTemperatureAmbientView() : base(new DeviceAbsoluteTemperatureAmbientSectionViewModel())
        {
            // The binding context is set before InitializeComponent, so bindings created while the
            // XAML loads resolve against the view model right away rather than against a null
            // context.
            BindingContext = ViewModel;

            // This call must come before the resource swap below. It fills Resources from the
            // XAML, and before that point the ContainsKey checks would find nothing.
            InitializeComponent();

            // The form factor is read once per branch from the shared ScreenSizeHelper instance.
            // Form factors other than Large and Small skip both branches and leave every default
            // style in place.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All sixteen keys, each default paired with its Large variant, must be present
                // before anything is replaced. If even one key is missing, for example
                // SLIDER_STYLE_LARGE, no style is swapped, so the view never mixes large and
                // default styles.
                if (Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE) && Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE_LARGE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_LARGE) &&
                    Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    // Each assignment stores the variant's Style object under the default key.
                    // Because this happens after InitializeComponent, only elements that look the
                    // key up dynamically pick up the new value. A static lookup was already
                    // resolved when the XAML loaded.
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
                // This mirrors the Large branch with the Small variants and the same
                // all-or-nothing check across the same eight default keys.
                if (Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE) && Resources.ContainsKey(TEMPERATURE_STACKLAYOUT_STYLE_SMALL) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_UNIT_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE) && Resources.ContainsKey(CURRENT_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_UNIT_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE) && Resources.ContainsKey(LIVE_TEMPERATURE_DECIMAL_LABEL_STYLE_SMALL) &&
                    Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    // The default keys are overwritten here, but the Small variant entries stay in
                    // the dictionary unchanged.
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
        /// The base class handles being added to the content frame first. Only then is the Slider
        /// told it is appearing.
        /// </summary>
        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();

            // Slider is the control named in the XAML. It exists only after InitializeComponent,
            // which the constructor has already run by the time this override can be called.
            Slider.OnAppearing();
        }

        /// <summary>
        /// The base class is notified before the Slider, the same order used when the view is
        /// added.
        /// </summary>
        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();

            // The Slider receives OnDisappearing as the counterpart to the OnAppearing call made
            // when the section was added.
            Slider.OnDisappearing();
        }
    }
}
