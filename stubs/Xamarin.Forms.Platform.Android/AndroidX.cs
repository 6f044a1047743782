// Stand-in for the AndroidX base types (Xamarin.AndroidX.AppCompat, Xamarin.AndroidX.Core) the Forms platform derives from.
namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity { }
}

namespace AndroidX.Core.Widget
{
    public class NestedScrollView : Android.Views.ViewGroup
    {
        public NestedScrollView(Android.Content.Context context) : base(context) { }

        protected override void OnLayout(bool changed, int l, int t, int r, int b) { }
    }
}
