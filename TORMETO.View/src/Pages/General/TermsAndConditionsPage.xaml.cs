using System;
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.View.Navigation;
using TORMETO.View.Services.Helpers;
using TORMETO.View.Services.Managers;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.General
{
    /// <summary>
    /// Implements the Terms and Conditions Page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditionsPage : TORMETOContentPage
    {
        // Private URI strings
        private const string JALROTRA_BRANDS_TERMS_AND_CONDITIONS_URI = "https://www.vendor.example/resources/terms-and-conditions";

        // Style keys on term and conditions page
        private const string STACK_CONTAINER_STYLE = "StackContainerStyle";
        private const string STACK_CONTAINER_STYLE_SMALL = "StackContainerStyleSmall";
        private const string STACK_CONDITIONS_EXPLANATION_CONTENT_STYLE = "StackConditionsExplanationContentStyle";
        private const string STACK_CONDITIONS_EXPLANATION_CONTENT_STYLE_SMALL = "StackConditionsExplanationContentStyleSmall";
        private const string STACK_TERMS_AND_CONDITIONS_CONTAINER_STYLE = "StackTermsAndConditionsContainerStyle";
        private const string STACK_TERMS_AND_CONDITIONS_CONTAINER_STYLE_SMALL = "StackTermsAndConditionsContainerStyleSmall";
        private const string STACK_ANALYTICS_CONTAINER_STYLE = "StackAnalyticsContainerStyle";
        private const string STACK_ANALYTICS_CONTAINER_STYLE_SMALL = "StackAnalyticsContainerStyleSmall";

        // Private member variables
        private bool _isTermsAndConditionsOpted = false;

        /// <summary>
        /// Gets a value indicating whether this <see cref="instance"/> is terms and conditions opted.
        /// </summary>
        /// <value><c>true</c> if is terms and conditions opted; otherwise, <c>false</c>.</value>
        public bool IsTermsAndConditionsOpted
        {
            get
            {
                return _isTermsAndConditionsOpted;
            }

            set
            {
                _isTermsAndConditionsOpted = value;
                // Raising the change notification lets the accept button's data triggers swap
                // between the enabled and disabled looks.
                OnPropertyChanged(nameof(IsTermsAndConditionsOpted));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="instance"/> is analytics opted.
        /// </summary>
        /// <value><c>true</c> if is analytics opted; otherwise, <c>false</c>.</value>
        public bool IsAnalyticsOpted { get; set; } = false;


        /// <summary>
        /// Initializes a new instance of the TermsAndConditions class.
        /// </summary>
        public TermsAndConditionsPage()
        {
            // The binding context is set before the XAML loads, so the switch and trigger bindings
            // resolve against this page from the start.
            BindingContext = this;
            InitializeComponent();

            // On phones the regular style keys are pointed at their small variants, e.g. the outer
            // margin 18,30,18,0 becomes 18,10,18,0 and the terms spacing 5 becomes -8.
            if (ScreenSizeHelper.Instance.FormFactor == FormFactorEnum.Small)
            {
                // The swap happens only if all eight keys exist, so a missing key leaves every
                // style unchanged rather than throwing from the indexer.
                if (this.Resources.ContainsKey(STACK_CONTAINER_STYLE) &&
                    this.Resources.ContainsKey(STACK_CONTAINER_STYLE_SMALL) &&
                    this.Resources.ContainsKey(STACK_CONDITIONS_EXPLANATION_CONTENT_STYLE) &&
                    this.Resources.ContainsKey(STACK_CONDITIONS_EXPLANATION_CONTENT_STYLE_SMALL) &&
                    this.Resources.ContainsKey(STACK_TERMS_AND_CONDITIONS_CONTAINER_STYLE) &&
                    this.Resources.ContainsKey(STACK_TERMS_AND_CONDITIONS_CONTAINER_STYLE_SMALL) &&
                    this.Resources.ContainsKey(STACK_ANALYTICS_CONTAINER_STYLE) &&
                    this.Resources.ContainsKey(STACK_ANALYTICS_CONTAINER_STYLE_SMALL))
                {
                    // Only elements that use these keys through DynamicResource pick up the
                    // replaced values.
                    this.Resources[STACK_CONTAINER_STYLE] = this.Resources[STACK_CONTAINER_STYLE_SMALL];
                    this.Resources[STACK_CONDITIONS_EXPLANATION_CONTENT_STYLE] = this.Resources[STACK_CONDITIONS_EXPLANATION_CONTENT_STYLE_SMALL];
                    this.Resources[STACK_TERMS_AND_CONDITIONS_CONTAINER_STYLE] = this.Resources[STACK_TERMS_AND_CONDITIONS_CONTAINER_STYLE_SMALL];
                    this.Resources[STACK_ANALYTICS_CONTAINER_STYLE] = this.Resources[STACK_ANALYTICS_CONTAINER_STYLE_SMALL];
                }
            }
        }

        /// <summary>
        /// The view callback invoked by the terms and conditions binding when toggled.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        public void TermsAndCondtionsToggled(object sender, ToggledEventArgs e)
        {
            IsTermsAndConditionsOpted = e.Value;
        }

        /// <summary>
        /// The view callback invoked by the analytics preference binding when toggled.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        public void AnalyticsPreferenceToggled(object sender, ToggledEventArgs e)
        {
            IsAnalyticsOpted = e.Value;
        }

        /// <summary>
        /// The view callback invoked when accept button tapped.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        public async void AcceptButtonTappedAsync(object sender, TouchedEventArgs e)
        {
            // The button only looks disabled through triggers and still receives touches, so this
            // check is what blocks going on without acceptance.
            if (IsTermsAndConditionsOpted)
            {
                PersistenceManager.Instance.IsTermsAndConditionsOpted = IsTermsAndConditionsOpted;

                // The analytics choice is applied, saved and tracked only when opted in. If the
                // awaited call throws, this async void handler neither saves the choice nor
                // navigates.
                if (IsAnalyticsOpted)
                {
                    await AnalyticsManager.Instance.SetAnalyticsPreference(IsAnalyticsOpted);
                    PersistenceManager.Instance.IsAnalyticsOpted = IsAnalyticsOpted;
                    Tracker.TrackEvent(new AnalyticsPreferenceChangedTelemetryEvent(IsAnalyticsOpted));
                }

                // Navigation comes after the acceptance is saved, so the choice is stored before
                // the screen is left.
                MasterDetailNavigationManager.Instance.NavigateToMasterDetailPage();
            }
		}

        private void EulaLabelTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(JALROTRA_BRANDS_TERMS_AND_CONDITIONS_URI));
        }
    }
}
