/*
 * Sets up a fan control section that builds its own view model and binds to it. After the XAML
 * loads, it may swap the base frame, layout container, image and slider styles for their Small or
 * Large variants, depending on the screen form factor. It then passes the section's add and remove
 * events to the Slider control, so the slider's appearing and disappearing calls follow the
 * section's life in the content frame.
 */
using AiForms.Effects;
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel.Sections.Fan.Devices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Fan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceFanAnalogView : BaseSectionView
    {
        /// <summary>
        /// Each group holds a base resource key plus its Small and Large variants. The constructor
        /// copies a variant's value over the base key.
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

        private static ILog Log { get { return LogProvider.For<DeviceFanAnalogView>(); } }

        public DeviceFanAnalogView() : base(new DeviceFanAnalogViewModel())
        {
            // This is set before InitializeComponent, so bindings created while the XAML loads
            // already have the view model as their context.
            BindingContext = ViewModel;
            InitializeComponent();
            // The style swap has to come after InitializeComponent, because that call loads the
            // XAML resources. Any form factor other than Large or Small keeps the base styles.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All eight keys must be present, or none of the four styles is replaced. This
                // keeps the frame, container, image and slider from mixing sizes.
                if (Resources.ContainsKey(FRAME_STYLE) && Resources.ContainsKey(FRAME_STYLE_LARGE)
                    && Resources.ContainsKey(ABSLAYOUT_STYLE) && Resources.ContainsKey(ABSLAYOUT_STYLE_LARGE)
                    && Resources.ContainsKey(IMAGE_STYLE) && Resources.ContainsKey(IMAGE_STYLE_LARGE)
                    && Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    Resources[FRAME_STYLE] = Resources[FRAME_STYLE_LARGE];
                    Resources[ABSLAYOUT_STYLE] = Resources[ABSLAYOUT_STYLE_LARGE];
                    Resources[IMAGE_STYLE] = Resources[IMAGE_STYLE_LARGE];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                // The Small branch applies the same all-or-nothing check and copy as the Large
                // branch.
                if (Resources.ContainsKey(FRAME_STYLE) && Resources.ContainsKey(FRAME_STYLE_SMALL)
                    && Resources.ContainsKey(ABSLAYOUT_STYLE) && Resources.ContainsKey(ABSLAYOUT_STYLE_SMALL)
                    && Resources.ContainsKey(IMAGE_STYLE) && Resources.ContainsKey(IMAGE_STYLE_SMALL)
                    && Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    Resources[FRAME_STYLE] = Resources[FRAME_STYLE_SMALL];
                    Resources[ABSLAYOUT_STYLE] = Resources[ABSLAYOUT_STYLE_SMALL];
                    Resources[IMAGE_STYLE] = Resources[IMAGE_STYLE_SMALL];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
                }
            }
        }

        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();
            // The slider is started only after the base class has handled the addition.
            Slider.OnAppearing();
        }

        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();
            // This pairs with the OnAppearing call when the section is added, so each addition is
            // matched by a disappearing call on removal.
            Slider.OnDisappearing();
        }
    }
}
