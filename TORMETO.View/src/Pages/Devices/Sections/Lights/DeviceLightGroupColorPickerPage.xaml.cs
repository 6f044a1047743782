/*
 * Shows a color picker for the light group at a given index. The page creates its view model
 * lazily and binds it before the XAML loads. It then swaps the shared picker and preview-container
 * styles for small or large variants, depending on the screen form factor. While visible, it
 * follows view model changes to keep an EcoVue toolbar icon in step with the level. App resume and
 * suspend are passed to the view model's appearing and disappearing hooks, and the save button
 * runs the save command and then navigates back.
 */
using System.Linq;
using Acr.UserDialogs;
using TORMETO.Shared.Enums;
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Extensions;
using TORMETO.View.Navigation;
using TORMETO.View.Services.Helpers;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Sections.Lights.Devices.Groups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Lights
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceLightGroupColorPickerPage : TORMETODataBindedContentPage
    {
        #region Constantes
        /// <summary>
        /// Base style keys whose dictionary entries the constructor overwrites with a size-specific
        /// variant.
        /// </summary>
        private const string COLORPICKER_CONTENT_STYLE = "ColorPickerContentStyle";
        private const string COLORPICKER_CONTENT_STYLE_SMALL = "ColorPickerContentStyleSmall";
        private const string COLORPICKER_CONTENT_STYLE_LARGE = "ColorPickerContentStyleLarge";
        private const string COLORPICKER_CONTENT_STYLE_IPHONEX = "ColorPickerContentStyleIphoneX";

        private const string STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE = "StackPreviewAndRGBPickerContainerStyle";
        private const string STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE_SMALL = "StackPreviewAndRGBPickerContainerStyleSmall";
        private const string STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE_LARGE = "StackPreviewAndRGBPickerContainerStyleLarge";
        private const string STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE_IPHONEX = "StackPreviewAndRGBPickerContainerStyleIphoneX";
        #endregion

        /// <summary>
        /// Light group index given to the view model; it must be set before ViewModel is first
        /// read, because the getter reads it only once.
        /// </summary>
        private int _index;
        private DeviceLightGroupColorPickerViewModel _viewModel;

        protected override BaseViewModel ViewModel
        {
            get
            {
                // Created on first read, so every later read returns the same instance, and
                // _viewModel is non-null once the constructor has run.
                if (_viewModel == null)
                {
                    _viewModel = new DeviceLightGroupColorPickerViewModel(_index);
                }
                return _viewModel;
            }
        }

        public DeviceLightGroupColorPickerPage(int index)
        {
            this._index = index;

            // Set before InitializeComponent, so bindings created while loading the XAML resolve
            // against the view model straight away.
            BindingContext = ViewModel;

            InitializeComponent();

            // Comprobamos el factor de forma de la pantalla para setear el tamaño del colorpicker
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small &&
                Resources.ContainsKey(COLORPICKER_CONTENT_STYLE) &&
                Resources.ContainsKey(COLORPICKER_CONTENT_STYLE_SMALL) &&
                Resources.ContainsKey(STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE) &&
                Resources.ContainsKey(STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE_SMALL)
            )
            {
                // Reached only when all four keys exist. If any key is missing, or the form factor
                // is neither Small nor Large, the base styles stay as loaded.
                Resources[COLORPICKER_CONTENT_STYLE] = Resources[COLORPICKER_CONTENT_STYLE_SMALL];
                Resources[STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE] = Resources[STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE_SMALL];
            }
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Large &&
                Resources.ContainsKey(COLORPICKER_CONTENT_STYLE) &&
                Resources.ContainsKey(COLORPICKER_CONTENT_STYLE_LARGE) &&
                Resources.ContainsKey(STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE) &&
                Resources.ContainsKey(STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE_LARGE)
            )
            {
                Resources[COLORPICKER_CONTENT_STYLE] = Resources[COLORPICKER_CONTENT_STYLE_LARGE];
                Resources[STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE] = Resources[STACK_PREVIEW_AND_RGBPICKER_CONTAINER_STYLE_LARGE];
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed on appear and removed on disappear, so the handler is attached once per
            // visible period and gets no updates while the page is hidden.
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;

            SetEcovueToolbarItem();

            MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = false; //Deshabilitamos el gesto del drawer para este page
        }

        public override void OnAppResumed()
        {
            base.OnAppResumed();

            // A resume counts as the view model appearing again; a suspend, below, counts as it
            // disappearing.
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        public override void OnAppSuspended()
        {
            base.OnAppSuspended();

            _viewModel.OnDisappearing();
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Recargar la imagen
                case "EcoVue":
                    // The toolbar is changed on the main thread, because PropertyChanged may be
                    // raised from another thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetEcovueToolbarItem();
                    });
                    break;
            }
        }

        private void SetEcovueToolbarItem()
        {
            // Finds the item by the AutomationId given when it is added below, so at most one
            // EcoVue item is managed.
            var ecovueToolbarItem = ToolbarItems.FirstOrDefault(ti => ti.AutomationId == "EcovueToolbarItem");
            if (ecovueToolbarItem != null)
            {
                switch (_viewModel.EcoVue)
                {
                    case EcoVueEnum.Level_1:
                    case EcoVueEnum.Level_2:
                    case EcoVueEnum.Level_3:
                    case EcoVueEnum.Level_4:
                        // The icon name embeds the enum's integer value, so a level whose value is
                        // n shows ic_ecovue_n.
                        ecovueToolbarItem.IconImageSource = $"ic_ecovue_{(int)_viewModel.EcoVue}";
                        break;
                    case EcoVueEnum.None:
                        // None removes the icon. Any value outside the listed cases leaves the
                        // existing item unchanged.
                        ToolbarItems.Remove(ecovueToolbarItem);
                        break;
                }
            }
            else
            {
                // With no item present, one is added only for a level other than None.
                if (_viewModel.EcoVue != EcoVueEnum.None)
                {
                    ToolbarItems.Add(new ToolbarItem()
                    {
                        AutomationId = "EcovueToolbarItem",
                        Text = string.Empty,
                        IconImageSource = $"ic_ecovue_{(int)_viewModel.EcoVue}"
                    });
                }
            }
        }

        #region Eventos
        private async void SaveTapButtonFrame_Touched(object sender, TouchedEventArgs e)
        {
            // The command runs with a null parameter, and navigation back starts as soon as
            // Execute returns.
            _viewModel.SaveColorCommand.Execute(null);
            await MasterDetailNavigationManager.Instance.NavigateBackAsync();
        }
        #endregion
    }
}
