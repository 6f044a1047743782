/*
 * Base pages that turn on the iOS safe area, load the stored preferred color theme into a two-way
 * bindable property, and give subclasses hooks for toolbar items, app resume and suspend, and
 * back-button presses. The data-bound subclass forwards page appearing and disappearing to its
 * view model after the base page handling runs.
 */
using TORMETO.Model.Shared.Logging;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TORMETO.View.Pages
{
    /// <summary>
    /// TORMETO ContentPage Basis Klasse. Der App wird hier übergeben welche Darstellungs (AppColorTheme: Light/Dark Theme)-Einstellungen der Nutzer bevorzugt.
    /// </summary>
    public abstract class TORMETOContentPage : ContentPage
    {
        private static ILog Log => LogProvider.For<TORMETOContentPage>();

        /// <summary>
        /// Two-way binding lets theme changes made through the page flow back to the bound source;
        /// unset, it holds the enum's default.
        /// </summary>
        public static readonly BindableProperty AppColorThemeProperty = BindableProperty.Create(nameof(AppColorTheme), typeof(Shared.Enums.AppColorThemeEnum), typeof(TORMETONavigationPage), default(Shared.Enums.AppColorThemeEnum), BindingMode.TwoWay);

        /// <summary>
        /// Gets or Sets die darstellungsoption hell oder dunkel (dark).
        /// </summary>
        public Shared.Enums.AppColorThemeEnum AppColorTheme
        {
            get { return (Shared.Enums.AppColorThemeEnum)GetValue(AppColorThemeProperty); }
            set { SetValue(AppColorThemeProperty, value); }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="T:TORMETO.View.Pages.TORMETOContentPage"/> class.
        /// </summary>
        public TORMETOContentPage()
        {
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            // The stored preference is read only once, here; later changes reach this page only by
            // setting the property.
            AppColorTheme = Shared.Persistence.PersistenceManager.Instance.PreferedAppColorTheme;

            // Called from the base constructor, so overrides run before the subclass constructor
            // body has set its own fields.
            AddToolbarItems();
        }

        protected virtual void AddToolbarItems()
        {

        }

        public virtual void OnAppResumed()
        {

        }

        public virtual void OnAppSuspended()
        {

        }

        public virtual bool AllowBackButtonPress()
        {
            return true;
        }
    }





    public abstract class TORMETODataBindedContentPage : TORMETOContentPage
    {
        private static ILog Log => LogProvider.For<TORMETODataBindedContentPage>();

        /// <summary>
        /// Must be non-null by the time the page appears or disappears, since the lifecycle
        /// overrides call it without a check.
        /// </summary>
        protected abstract ViewModel.BaseViewModel ViewModel { get; }

        protected TORMETODataBindedContentPage() : base()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.OnDisappearing();
        }
    }
}
