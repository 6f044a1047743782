/*
 * Splash page that runs app startup each time it appears: view models initialize, analytics starts
 * with the persisted opt-in preference, the device culture is applied on iOS and Android, then
 * master-detail navigation is initialized.
 */
using TORMETO.Shared.Persistence;
using TORMETO.View.Navigation;
using TORMETO.View.Resources;
using TORMETO.View.Services;
using TORMETO.View.Services.Managers;
using TORMETO.ViewModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// async void is required by the override, so exceptions from InitializeApp have no
        /// awaiting caller to receive them.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await InitializeApp();
        }

        async Task InitializeApp()
        {
            await ViewModelManager.Instance.InitializeAsync();
            AnalyticsManager.Instance.InitializeAppCenter();
            await AnalyticsManager.Instance.SetAnalyticsPreference(PersistenceManager.Instance.IsAnalyticsOpted);
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                var locale = DependencyService.Get<ILocalize>();
                var ci = locale.GetCurrentCultureInfo();
                // The resource class and the locale service get the same culture, keeping lookups
                // consistent.
                AppResources.Culture = ci;
                locale.SetLocale(ci);
            }
            // Runs last, after view models, analytics and culture are set up.
            MasterDetailNavigationManager.Instance.Initialize();
        }
    }
}
