using TORMETO.ViewModel.Sections.Blinds.Devices.Global;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TORMETO.Shared.Enums;
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Navigation;
using TORMETO.View.Services.Helpers;

namespace TORMETO.View.Pages.Devices.Sections.Blinds
{
    /// <summary>
    /// View for <see cref="DeviceGlobalBlindsInfiniteRotationView"/>.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceGlobalBlindsInfiniteRotationView : BaseSectionView
    {
        #region Class Variables

        /// <summary>
        /// Log for the class.
        /// </summary>
        private static ILog Log => LogProvider.For<DeviceGlobalBlindsInfiniteRotationView>();

        /// <summary>
        /// The CanvasGridStyle.
        /// </summary>
        private const string GRID_STYLE = "CanvasGridStyle";

        /// <summary>
        /// The CanvasGridStyleSmall.
        /// </summary>
        private const string GRID_STYLE_SMALL = "CanvasGridStyleSmall";

        /// <summary>
        /// The CanvasGridStyleLarge.
        /// </summary>
        private const string GRID_STYLE_LARGE = "CanvasGridStyleLarge";

        /// <summary>
        /// Slider Style.
        /// </summary>
        private const string SLIDER_STYLE = "BlindsLevelControlStyle";

        /// <summary>
        /// Small Slider Style.
        /// </summary>
        private const string SLIDER_STYLE_SMALL = "BlindsLevelControlStyleSmall";

        /// <summary>
        /// Large Slider Style.
        /// </summary>
        private const string SLIDER_STYLE_LARGE = "BlindsLevelControlStyleLarge";

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor that uses MVVM ViewModel class <see cref="DeviceGlobalBlindsInfiniteRotationSectionViewModel"/>.
        /// </summary>
        public DeviceGlobalBlindsInfiniteRotationView() : base(new DeviceGlobalBlindsInfiniteRotationSectionViewModel())
        {
            // The binding context is set before InitializeComponent, so the bindings built from
            // the XAML find the view model already in place.
            BindingContext = ViewModel;
            // InitializeComponent must run before the switch, since the styles come from the XAML
            // resources it loads.
            InitializeComponent();
            switch (ScreenSizeHelper.Instance.FormFactor)
            {
                case FormFactorEnum.Large:
                    // All four keys are checked first, because reading a missing key from the
                    // resource dictionary throws. If any key is absent, the default styles stay in
                    // place.
                    if (Resources.ContainsKey(GRID_STYLE) &&
                        Resources.ContainsKey(GRID_STYLE_LARGE) &&
                        Resources.ContainsKey(SLIDER_STYLE) &&
                        Resources.ContainsKey(SLIDER_STYLE_LARGE))
                    {
                        // Replacing the value under the base key swaps the style for any element
                        // that looks it up by that key as a dynamic resource. Elements that use it
                        // as a static resource have already resolved it in InitializeComponent.
                        Resources[GRID_STYLE] = Resources[GRID_STYLE_LARGE];
                        Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
                    }

                    break;
                
                case FormFactorEnum.Small:
                    if (Resources.ContainsKey(GRID_STYLE) &&
                        Resources.ContainsKey(GRID_STYLE_SMALL) &&
                        Resources.ContainsKey(SLIDER_STYLE) &&
                        Resources.ContainsKey(SLIDER_STYLE_SMALL))
                    {
                        Resources[GRID_STYLE] = Resources[GRID_STYLE_SMALL];
                        Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
                    }
                    break;
                // Form factors other than the two handled here keep the default grid and slider
                // styles.
                default:
                    break;
            }
        }

       

        #endregion


        #region Lifecyle Methods

        /// <summary>
        /// Called by MasterDetailNavigationManager once this view has been
        /// added to the content frame.
        /// </summary>
        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();
            // The slider starts only once the section is in the content frame, after the base
            // class has handled the addition.
            Slider.OnAppearing();
        }

        /// <summary>
        /// Called by MasterDetailNavigationManager once this view has been
        /// removed from the content frame.
        /// </summary>
        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();
            // The slider is stopped on removal so it does not keep running while the section is
            // hidden.
            Slider.OnDisappearing();
        }

        #endregion


        #region Event methods

        /// <summary>
        /// Event handler when the 'Global Groups' image is pushed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void GlobalBlindGroupDetailImage_Tapped(object sender, TouchedEventArgs e)
        {
            // This is async void because it is an event handler. An exception thrown during
            // navigation is not returned to the caller and surfaces on the synchronization
            // context.
            await MasterDetailNavigationManager.Instance.NavigateToDeviceBlindGroupPageAsync();
        }

        #endregion
    }
}
