/*
 * Builds the fan step section view around a new DeviceFanStepViewModel and swaps its shared style
 * resources for size-specific variants based on the device form factor. The constructor sets the
 * binding context, loads the XAML, and then replaces the four base styles with either the Small or
 * the Large set. The content-frame hooks pass appearing and disappearing on to the Slider element.
 */
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Sections.Fan.Devices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Fan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceFanStepView : BaseSectionView
    {
        /// <summary>
        /// Each unsuffixed key has a Small and a Large counterpart, and the constructor copies a
        /// counterpart's value over the unsuffixed key.
        /// </summary>
        private const string FRAME_STYLE = "FrameStyle";
        private const string FRAME_STYLE_SMALL = "FrameStyleSmall";
        private const string FRAME_STYLE_LARGE = "FrameStyleLarge";
        private const string ABSLAYOUT_STYLE = "AbsLayoutStyle";
        private const string ABSLAYOUT_STYLE_SMALL = "AbsLayoutStyleSmall";
        private const string ABSLAYOUT_STYLE_LARGE = "AbsLayoutStyleLarge";
        private const string IMAGE_STYLE = "ImageStyle";
        private const string IMAGE_STYLE_SMALL = "ImageStyleSmall";
        private const string IMAGE_STYLE_LARGE = "ImageStyleLarge";
        private const string SLIDER_STYLE = "SliderStyle";
        private const string SLIDER_STYLE_SMALL = "SliderStyleSmall";
        private const string SLIDER_STYLE_LARGE = "SliderStyleLarge";
        
        /// <summary>
        /// A logger is obtained from LogProvider on every read of this property rather than stored
        /// in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogProvider.For<DeviceFanStepView>(); }
        }
        
        public DeviceFanStepView() : base(new DeviceFanStepViewModel())
        {
            BindingContext = ViewModel;
            InitializeComponent();
            
            // Only the Large and Small form factors cause a swap; any other value leaves the
            // default styles as loaded.
            if (ScreenSizeHelper.Instance.FormFactor == Shared.Enums.FormFactorEnum.Large)
            {
                // All eight keys must be present before anything is replaced, so the four styles
                // are never partly switched. For example, if "ImageStyleLarge" is missing, every
                // base style stays at its default.
                if (Resources.ContainsKey(FRAME_STYLE) 
                    && Resources.ContainsKey(FRAME_STYLE_LARGE) 
                    && Resources.ContainsKey(ABSLAYOUT_STYLE)
                    && Resources.ContainsKey(ABSLAYOUT_STYLE_LARGE)
                    && Resources.ContainsKey(IMAGE_STYLE)
                    && Resources.ContainsKey(IMAGE_STYLE_LARGE)
                    && Resources.ContainsKey(SLIDER_STYLE)
                    && Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    Resources[FRAME_STYLE] = Resources[FRAME_STYLE_LARGE];
                    Resources[ABSLAYOUT_STYLE] = Resources[ABSLAYOUT_STYLE_LARGE];
                    Resources[IMAGE_STYLE] = Resources[IMAGE_STYLE_LARGE];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == Shared.Enums.FormFactorEnum.Small)
            {
                if (Resources.ContainsKey(FRAME_STYLE)
                    && Resources.ContainsKey(FRAME_STYLE_SMALL)
                    && Resources.ContainsKey(ABSLAYOUT_STYLE)
                    && Resources.ContainsKey(ABSLAYOUT_STYLE_SMALL)
                    && Resources.ContainsKey(IMAGE_STYLE)
                    && Resources.ContainsKey(IMAGE_STYLE_SMALL)
                    && Resources.ContainsKey(SLIDER_STYLE)
                    && Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    Resources[FRAME_STYLE] = Resources[FRAME_STYLE_SMALL];
                    Resources[ABSLAYOUT_STYLE] = Resources[ABSLAYOUT_STYLE_SMALL];
                    Resources[IMAGE_STYLE] = Resources[IMAGE_STYLE_SMALL];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
                }
            }
        }

        /// <summary>
        /// The base handling runs first, then the Slider is notified that the view has appeared.
        /// </summary>
        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();
            
            Slider.OnAppearing();
        }

        /// <summary>
        /// This mirrors the add hook: the base handling runs first, then the Slider is notified
        /// that the view has disappeared.
        /// </summary>
        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();
            
            Slider.OnDisappearing();
        }
    }
}
