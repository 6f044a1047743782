/*
 * An about page that binds to itself to show the app version, switches to a smaller app-name style
 * on small screens, turns off the drawer gesture while shown, and opens fixed web addresses when
 * logos or labels are tapped.
 */
using System;
using TORMETO.Shared.Enums;
using TORMETO.View.Extensions;
using TORMETO.View.Navigation;
using TORMETO.View.Services;
using TORMETO.View.Services.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : TORMETOContentPage
    {

       
        private const string APPNAME_TEXT_STYLE      = "LabelAppNameTextStyle";
        private const string APPNAME_TEXT_STYLE_SMALL = "LabelAppNameTextStyleSmall";

        private const string JALROTRA_EULA_URI = "https://www.vendor-one.example/resources/terms-and-conditions";
        private const string JALROTRA_PRIVACY_POLICY_URI = "https://www.vendor-one.example/privacy-policy";
        private const string JALROTRA_BRANDS_URI = "https://www.vendor-one.example/";
        private const string BRARETIX_CONTROLS_URI = "http://www.vendor-two.example/";

        public string Version
        {
            // Asks the platform-registered IAppVersion on every read and turns a null result into
            // an empty string.
            get { return DependencyService.Get<IAppVersion>().Version() ?? ""; }
        }

        public AboutPage()
            : base()
        {
            // Set before InitializeComponent so the XAML bindings, such as Version, resolve
            // against this page.
            this.BindingContext = this;

            InitializeComponent();

            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small &&
                this.Resources.ContainsKey(APPNAME_TEXT_STYLE) &&
                this.Resources.ContainsKey(APPNAME_TEXT_STYLE_SMALL))
            {
                // This runs after InitializeComponent because these resources come from the XAML.
                // Both keys are checked first, so a missing style is skipped instead of throwing.
                this.Resources[APPNAME_TEXT_STYLE] = this.Resources[APPNAME_TEXT_STYLE_SMALL];
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Nothing in this page turns the gesture back on.
            MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = false;
        }


        #region Event Handlers

        /// <summary>
        /// Each handler builds a Uri from its constant and passes it to Device.OpenUri.
        /// </summary>
        private void JalrotraBrandsLogoTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(JALROTRA_BRANDS_URI));
        }

        private void BraretixControlsLogoTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(BRARETIX_CONTROLS_URI));
        }

        private void PrivacyPolicyLabelTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(JALROTRA_PRIVACY_POLICY_URI));
        }

        private void EulaLabelTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(JALROTRA_EULA_URI));
        }

        #endregion

    }
}
