/*
 * Sets up the global blinds section view that has no rotation control. The constructor creates its
 * own view model, makes it the binding context, switches the grid and slider styles for large or
 * small screens, and then builds the layout. Adding the view to or removing it from the content
 * frame starts or stops the slider, and tapping the group image opens the blind group page.
 */
using TORMETO.Model.Shared.Logging;
using TORMETO.ViewModel.Sections.Blinds.Devices.Global;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Navigation;
using TORMETO.View.Services.Helpers;
using TORMETO.Shared.Enums;

namespace TORMETO.View.Pages.Devices.Sections.Blinds
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceGlobalBlindsNoRotationView : BaseSectionView
    {
        private static ILog Log => LogProvider.For<DeviceGlobalBlindsNoRotationView>();

        /// <summary>
        /// Base key whose resource value is replaced by the small or large variant below.
        /// </summary>
        private const string GRID_STYLE = "CanvasGridStyle";
        private const string GRID_STYLE_SMALL = "CanvasGridStyleSmall";
        private const string GRID_STYLE_LARGE = "CanvasGridStyleLarge";

        /// <summary>
        /// Same swap pattern as the grid styles, for the blinds level slider.
        /// </summary>
        private const string SLIDER_STYLE = "BlindsLevelControlStyle";
        private const string SLIDER_STYLE_SMALL = "BlindsLevelControlStyleSmall";
        private const string SLIDER_STYLE_LARGE = "BlindsLevelControlStyleLarge";

        public DeviceGlobalBlindsNoRotationView() : base(new DeviceGlobalBlindsNoRotationSectionViewModel())
        {
            // Set before InitializeComponent, so bindings created while loading the XAML already
            // see the view model.
            BindingContext = ViewModel;

            InitializeComponent();

            // Any other form factor keeps the styles defined in the XAML.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large)
            {
                // All four keys must exist, or neither style is swapped; a missing variant leaves
                // both defaults in place.
                if (Resources.ContainsKey(GRID_STYLE) && Resources.ContainsKey(GRID_STYLE_LARGE) && Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_LARGE))
                {
                    Resources[GRID_STYLE] = Resources[GRID_STYLE_LARGE];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_LARGE];
                }
            }
            else if(ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                if (Resources.ContainsKey(GRID_STYLE) && Resources.ContainsKey(GRID_STYLE_SMALL) && Resources.ContainsKey(SLIDER_STYLE) && Resources.ContainsKey(SLIDER_STYLE_SMALL))
                {
                    Resources[GRID_STYLE] = Resources[GRID_STYLE_SMALL];
                    Resources[SLIDER_STYLE] = Resources[SLIDER_STYLE_SMALL];
                }
            }

            // Built after InitializeComponent, because the Content assigned in BuildLayout
            // replaces anything the XAML set.
            BuildLayout();
        }

        public override void OnAddedToContentFrame()
        {
            base.OnAddedToContentFrame();

            // Paired with the OnDisappearing call when the view leaves the frame.
            Slider.OnAppearing();
        }

        public override void OnRemovedFromContentFrame()
        {
            base.OnRemovedFromContentFrame();

            Slider.OnDisappearing();
        }

        /// <summary>
        /// Sender and tap arguments are ignored; any tap opens the blind group page.
        /// </summary>
        private async void GlobalBlindGroupDetailImage_Tapped(object sender, TouchedEventArgs e)
        {
            await MasterDetailNavigationManager.Instance.NavigateToDeviceBlindGroupPageAsync();
        }
    }
}
