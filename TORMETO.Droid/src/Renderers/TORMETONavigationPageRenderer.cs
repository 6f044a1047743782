/*
 * Sets the status-bar icon style from the persisted theme when the renderer is built, and
 * recreates the current activity when the page's AppColorTheme property changes. The constructor
 * reads the theme only once, so a theme switch reaches this renderer only through that recreation.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using TORMETO.View.Pages;
using Plugin.CurrentActivity;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TORMETONavigationPage), typeof(TORMETO.Droid.Renderers.TORMETONavigationPageRenderer))]

namespace TORMETO.Droid.Renderers
{
    public class TORMETONavigationPageRenderer : NavigationPageRenderer
    {
        public TORMETONavigationPageRenderer(Context context) : base(context)
        {
            // The light theme requests dark status-bar icons. Any other theme uses the default
            // visibility.
            SystemUiVisibility = PersistenceManager.Instance.PreferedAppColorTheme == AppColorThemeEnum.Light ? (StatusBarVisibility)SystemUiFlags.LightStatusBar : StatusBarVisibility.Visible;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handling runs first, so normal navigation page property updates still apply
            // before the theme check.
            base.OnElementPropertyChanged(sender, e);

            // Only a TORMETONavigationPage element is checked for AppColorTheme; any other element
            // type is left to the base handling.
            if (Element is TORMETONavigationPage npwt)
            {
                switch (e.PropertyName)
                {
                    // Recreating the activity rebuilds the renderers, so they read the new theme
                    // from PersistenceManager.
                    case nameof(npwt.AppColorTheme):
                        {
                            // The activity comes from CrossCurrentActivity, so whichever activity
                            // is current when the change arrives is the one recreated.
                            CrossCurrentActivity.Current.Activity.Recreate();
                        }
                        break;
                }
            }
        }
    }
}
