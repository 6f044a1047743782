// Stand-in for Refractored.XamForms.PullToRefresh: the layout's properties on a ContentView. Not a Xamarin.Forms
// RefreshView: that one runs its command whenever IsRefreshing turns true, and the app binds IsRefreshing to IsBusy,
// which its refresh command sets, so the refresh would run twice.
using System.Windows.Input;
using Xamarin.Forms;

namespace Refractored.XamForms.PullToRefresh
{
    public class PullToRefreshLayout : ContentView
    {
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create("RefreshCommand", typeof(ICommand), typeof(PullToRefreshLayout));
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create("IsRefreshing", typeof(bool), typeof(PullToRefreshLayout), false, BindingMode.TwoWay);

        public bool IsPullToRefreshEnabled { get; set; }
    }
}

namespace Refractored.XamForms.PullToRefresh.Droid
{
    // Android part: no renderer to set up.
    public class PullToRefreshLayoutRenderer
    {
        public static void Init()
        {
        }
    }
}
