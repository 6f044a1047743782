// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity (the app's start, sleep and resume from the
// activity's lifecycle), and for the platform's part in showing pages.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AndroidX.AppCompat.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        Xamarin.Forms.Application _application;
        string _previousState, _currentState = nameof(OnCreate);

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            _application = application;
            Xamarin.Forms.Application.SetCurrentApplication(application);
            HeadlessPlatform.Show(application);
        }

        // As the Android platform does, the app starts on the first start, sleeps on a stop after a pause and resumes on
        // a restart after a stop.
        protected override void OnStart() => OnStateChanged(nameof(OnStart));
        protected override void OnRestart() => OnStateChanged(nameof(OnRestart));
        protected override void OnResume() => OnStateChanged(nameof(OnResume));
        protected override void OnPause() => OnStateChanged(nameof(OnPause));
        protected override void OnStop() => OnStateChanged(nameof(OnStop));

        void OnStateChanged(string state)
        {
            (_previousState, _currentState) = (_currentState, state);
            if (_previousState == nameof(OnCreate) && state == nameof(OnStart))
                _application?.SendStart();
            else if (_previousState == nameof(OnStop) && state == nameof(OnRestart))
                _application?.SendResume();
            else if (_previousState == nameof(OnPause) && state == nameof(OnStop))
                _application?.SendSleep();
        }

        // The page first, as on Android; when it does not handle the press, the activity finishes.
        public override void OnBackPressed()
        {
            if (Xamarin.Forms.Application.Current?.MainPage?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }
    }

    // Stand-in for the platform's renderers coming into view and leaving it: the pages shown (the main page, a flyout
    // page's flyout and detail, a navigation page's top page) get Appearing; those no longer shown get Disappearing.
    // Popups are the Rg.Plugins.Popup stand-in's own.
    public static class HeadlessPlatform
    {
        static readonly string[] ShownPageProperties = { "MainPage", "CurrentPage", "Flyout", "Detail" };
        static Xamarin.Forms.Application _application;
        static List<Page> _shown = new List<Page>();
        static bool _updating, _again;

        // The innermost page shown: what the user sees.
        public static Page ShownPage => _shown.LastOrDefault();

        // Raised on the main thread when ShownPage changes, with the new one.
        public static event Action<Page> PageShown;

        internal static void Show(Xamarin.Forms.Application application)
        {
            if (_application != null)
                _application.PropertyChanged -= OnPropertyChanged;
            _application = application;
            application.PropertyChanged += OnPropertyChanged;
            Update();
        }

        static void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!ShownPageProperties.Contains(e.PropertyName))
                return;
            if (Device.IsInvokeRequired)
                Device.BeginInvokeOnMainThread(Update);
            else
                Update();
        }

        static void Update()
        {
            // A change made by a page's Appearing or Disappearing is taken up once these are sent.
            if (_updating)
            {
                _again = true;
                return;
            }
            _updating = true;
            try
            {
                do
                {
                    _again = false;
                    var before = _shown;
                    _shown = new List<Page>();
                    Collect(_application.MainPage);
                    foreach (var page in Enumerable.Reverse(before).Except(_shown))
                    {
                        page.PropertyChanged -= OnPropertyChanged;
                        page.SendDisappearing();
                    }
                    foreach (var page in _shown.Except(before))
                    {
                        page.PropertyChanged += OnPropertyChanged;
                        page.SendAppearing();
                    }
                    if (ShownPage != before.LastOrDefault())
                        PageShown?.Invoke(ShownPage);
                } while (_again);
            }
            finally
            {
                _updating = false;
            }
        }

        static void Collect(Page page)
        {
            if (page == null)
                return;
            _shown.Add(page);
            if (page is NavigationPage navigationPage)
                Collect(navigationPage.CurrentPage);
            if (page is FlyoutPage flyoutPage)
            {
                Collect(flyoutPage.Flyout);
                Collect(flyoutPage.Detail);
            }
        }
    }
}
