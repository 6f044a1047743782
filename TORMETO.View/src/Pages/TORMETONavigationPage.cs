/*
 * Navigation page that carries a bindable colour theme and routes the hardware back button. The
 * theme defaults to Light and is read from the persisted preference only when a root page is
 * given. On back, an open popup is handled first, then a modal page, and only if neither exists
 * does normal navigation run.
 */
using System.Linq;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Persistence;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace TORMETO.View.Pages
{
    public class TORMETONavigationPage : NavigationPage
    {
        /// <summary>
        /// Default Light applies to the parameterless constructor, which never reads the persisted
        /// preference.
        /// </summary>
        public static readonly BindableProperty AppColorThemeProperty = BindableProperty.Create(nameof(AppColorTheme), typeof(AppColorThemeEnum), typeof(TORMETONavigationPage), AppColorThemeEnum.Light);
        public AppColorThemeEnum AppColorTheme
        {
            get => (AppColorThemeEnum)GetValue(AppColorThemeProperty);
            set => SetValue(AppColorThemeProperty, value);
        }

        public TORMETONavigationPage() : base() { }

        public TORMETONavigationPage(Page root) : base(root)
        {
            AppColorTheme = PersistenceManager.Instance.PreferedAppColorTheme;
        }

        protected override bool OnBackButtonPressed()
        {
            bool handled = false;

            // Popups take priority over modals; only the topmost popup gets the back press.
            if (PopupNavigation.Instance.PopupStack.Any()) // We handle BACK on a POPUP
            {
                // let the popup do stuff (handle back?)
                handled = PopupNavigation.Instance.PopupStack.Last().SendBackButtonPressed();
                if (!handled)
                {
                    // close the popup by default
                    PopupNavigation.Instance.PopAsync(true);
                    handled = true;
                }
            }
            else if (Navigation.ModalStack.Any()) // We handle BACK on a MODAL
            {
                // Also not awaited; the modal is always popped without being asked first.
                Navigation.PopModalAsync();
                handled = true;
            }

            if (!handled)
            {
                // Reached only when there is neither a popup nor a modal.
                handled = base.OnBackButtonPressed();
            }

            return handled;
        }
    }
}
