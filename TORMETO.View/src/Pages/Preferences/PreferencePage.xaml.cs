/*
 * Shows and edits one preference, identified by the Guid passed in, as a set of device sections
 * (lights, temperature, fan, blinds) that the sectioned base page places in ContentFrame. Each
 * section view is built on its first request, then cached and reused, and it reports inner-section
 * changes back to the view model. While the page is visible it listens to the view model, and a
 * change of the preference name closes the name-change popup. When the page is for a new
 * preference, appearing opens that popup straight away. App resume and suspend are passed on to
 * the view model as appearing and disappearing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Interfaces;
using TORMETO.View.Controls.Touchables.Args;
using TORMETO.Model.Shared.Logging;
using TORMETO.View.Navigation;
using TORMETO.View.Pages.Preferences.Sections.Blinds;
using TORMETO.View.Pages.Preferences.Sections.Fan;
using TORMETO.View.Pages.Preferences.Sections.Lights;
using TORMETO.View.Pages.Preferences.Sections.Temperature;
using TORMETO.ViewModel.Preferences;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreferencePage : TORMETODataBindedSectionedContentPage
    {
        #region Fields

        /// <summary>
        /// OnAppearing runs each time the page is shown, so this AutomationId is used to find an
        /// existing delete item and avoid adding a second one.
        /// </summary>
        private const string DELETE_PREFERENCE_TOOLBAR_ITEM_AUTOMATION_ID = "DeletePreferenceToolbarItem";

        private readonly Guid _preferenceId;
        private readonly bool _isNewPreference;
        private List<Xamarin.Forms.View> _helpViews;
        private PreferenceViewModel _viewModel;

        private BaseSectionView _lightsSection;
        private BaseSectionView _temperatureSection;
        private BaseSectionView _fanSection;
        private BaseSectionView _blindsSection;

        #endregion

        #region Properties

        private static ILog Log => LogProvider.For<PreferencePage>();

        protected override TORMETO.ViewModel.BaseSectionedViewModel SectionedViewModel => this._viewModel;
        protected override Frame SectionContentFrame => ContentFrame;

        #endregion

        #region Constructor

        public PreferencePage(Guid id, bool isNewPreference)
        {
            this._preferenceId = id;
            this._isNewPreference = isNewPreference;
            this._viewModel = new PreferenceViewModel(this._preferenceId);

            // The binding context is set before InitializeComponent, so bindings declared in the
            // XAML already have a context when they are created.
            this.BindingContext = this.ViewModel;

            this.InitializeComponent();
        }

        #endregion

        #region Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This subscription is removed again in OnDisappearing, so repeated appearances never
            // leave more than one handler attached.
            this._viewModel.PropertyChanged += HandleViewModelPropertyChanged;
            this.SetDeletePreferenceToolbarItem();

            MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = false;

            // _isNewPreference is readonly, so the name popup opens on every appearance of this
            // page instance, not only the first.
            if (this._isNewPreference)
            {
                // Posting to the main-thread queue lets the popup navigation run after OnAppearing
                // has returned, not in the middle of the appearing call.
                Device.BeginInvokeOnMainThread(
                    async () =>
                    {
                        await MasterDetailNavigationManager.Instance.NavigateToPreferenceNameChangePopupPageAsync(this._preferenceId, this._isNewPreference);
                    });
            }
        }

        public override void OnAppResumed()
        {
            base.OnAppResumed();

            // Resuming the app is treated like the page appearing again, so the view model's
            // appearing logic runs.
            this._viewModel.OnAppearing();
        }

        public override void OnAppSuspended()
        {
            base.OnAppSuspended();

            this._viewModel.OnDisappearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            this._viewModel.PropertyChanged -= HandleViewModelPropertyChanged;
        }

        /// <summary>
        /// Any section value other than the four handled here gives null.
        /// </summary>
        protected override Xamarin.Forms.View GetContentViewForSection(DeviceSectionEnum section)
        {
            Xamarin.Forms.View view = null;

            switch (section)
            {
                case DeviceSectionEnum.Lights:
                    view = this.CreateLightsView();
                    break;
                case DeviceSectionEnum.Temperature:
                    view = this.CreateTemperatureView();
                    break;
                case DeviceSectionEnum.Fan:
                    view = this.CreateFanView();
                    break;
                case DeviceSectionEnum.Blinds:
                    view = this.CreateBlindsView();
                    break;
            }

            return view;
        }

        /// <summary>
        /// The view is built only once and then cached, so switching away and back shows the same
        /// instance with its state. HandleInnerSectionChanged is passed in so the view can update
        /// ActiveInnerSection.
        /// </summary>
        private BaseSectionView CreateLightsView()
        {
            if (this._lightsSection == null)
            {
                this._lightsSection = new PreferenceLightsView(this._preferenceId, HandleInnerSectionChanged);
            }

            return this._lightsSection;
        }

        private BaseSectionView CreateTemperatureView()
        {
            if (this._temperatureSection == null)
            {
                this._temperatureSection = new PreferenceTemperatureCarouselView(this._preferenceId, HandleInnerSectionChanged);
            }
            return this._temperatureSection;
        }

        private BaseSectionView CreateFanView()
        {
            if (this._fanSection == null)
            {
                this._fanSection = new PreferenceFanAnalogView(this._preferenceId, HandleInnerSectionChanged);
            }
            return this._fanSection;
        }

        private BaseSectionView CreateBlindsView()
        {
            if (this._blindsSection == null)
            {
                this._blindsSection = new PreferenceBlindsCarouselView(this._preferenceId, HandleInnerSectionChanged);
            }
            return this._blindsSection;
        }

        private void SetDeletePreferenceToolbarItem()
        {
            // FirstOrDefault gives null when no item has the matching AutomationId, and only then
            // is the delete item created.
            var deletePreferenceToolbarItem = this.ToolbarItems.FirstOrDefault(ti => ti.AutomationId == DELETE_PREFERENCE_TOOLBAR_ITEM_AUTOMATION_ID);
            if (deletePreferenceToolbarItem == null)
            {
                this.ToolbarItems.Add(new ToolbarItem
                {
                    AutomationId = DELETE_PREFERENCE_TOOLBAR_ITEM_AUTOMATION_ID,
                    Text = string.Empty,
                    IconImageSource = Services.Managers.ImageThemeManager.Instance.GetThemeImageFromResourceKey("ic_preference_delete"),
                    Command = new Command(async () => await this.DeleteAsync())
                });
            }
        }

        private void HandleInnerSectionChanged(InnerSectionEnum innerSection)
        {
            this._viewModel.ActiveInnerSection = innerSection;
        }

        /// <summary>
        /// Only the section currently in the content frame is discarded. If its BindingContext does
        /// not implement IDiscardable, the touch does nothing.
        /// </summary>
        private void DiscardTapButtonFrameTouched(object sender, TouchedEventArgs e)
        {
            if (this.SectionContentFrame.Content is BaseSectionView section)
            {
                if (section.BindingContext is IDiscardable discardableVM)
                {
                    discardableVM.DiscardChangeCommand.Execute(null);
                }
            }
        }

        private async void NameTapped(object sender, EventArgs e)
        {
            // Passes false so the popup opens in rename mode, unlike the new-preference path in
            // OnAppearing.
            await MasterDetailNavigationManager.Instance.NavigateToPreferenceNameChangePopupPageAsync(this._preferenceId, false);
        }

        private async Task DeleteAsync()
        {
            await MasterDetailNavigationManager.Instance.NavigateToPreferenceDeletePopupPageAsync(this._preferenceId);
        }

        /// <summary>
        /// Any change to PreferenceName closes the name popup, passing true. All other property
        /// changes are ignored.
        /// </summary>
        private async void HandleViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(PreferenceViewModel.PreferenceName):
                    await MasterDetailNavigationManager.Instance.ClosePreferenceNameChangePopupPageAsync(true);
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
