using System;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TORMETO.Tests
{
    // Tests that start an activity share the one Android process and main Looper: they run in this collection.
    [Collection("Platform")]
    public class PlatformTests
    {
        class NavigationActivity : FormsAppCompatActivity
        {
            protected override void OnCreate(Bundle bundle)
            {
                base.OnCreate(bundle);
                Forms.Init(this, bundle);
                LoadApplication(new Application { MainPage = new NavigationPage(new ContentPage { Title = "Root" }) });
            }
        }

        [Fact]
        public void AppStartsUnderFormsInitAndAPushedPageAppears()
        {
            Android.App.Application.Context.StartActivity(typeof(NavigationActivity));
            Assert.True(Looper.MainLooper.RunUntil(() => HeadlessPlatform.ShownPage?.Title == "Root", TimeSpan.FromSeconds(10)));

            var pushed = new ContentPage { Title = "Pushed" };
            var appeared = false;
            pushed.Appearing += (s, e) => appeared = Device.RuntimePlatform == Device.Android;
            Looper.MainLooper.Post(() => Application.Current.MainPage.Navigation.PushAsync(pushed));

            Assert.True(Looper.MainLooper.RunUntil(() => appeared, TimeSpan.FromSeconds(10)));
            Assert.Same(pushed, HeadlessPlatform.ShownPage);
        }
    }
}
