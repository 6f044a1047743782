/*
 * Puts a help button on a data-bound content page's toolbar only when HelpView is non-null;
 * tapping it opens that view in a popup and then sends a help telemetry event.
 */
using System.Threading.Tasks;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using TORMETO.View.Services.Managers;
using TORMETO.ViewModel;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace TORMETO.View.Pages.Help
{
    public abstract class HelpableDataBindedContentPage : TORMETODataBindedContentPage, IHelpablePage
    {
        /// <summary>
        /// Resolved through the theme image manager, so the icon matches the active theme.
        /// </summary>
        private const string HELP_ICON = "ic_help";

        public abstract Xamarin.Forms.View HelpView { get; }

        protected override void AddToolbarItems()
        {
            base.AddToolbarItems();

            if ((HelpView != null))
            {
                this.ToolbarItems.Add(new ToolbarItem
                {
                    AutomationId = "HelpToolbarItem",
                    Text = string.Empty,
                    IconImageSource = ImageThemeManager.Instance.GetThemeImageFromResourceKey(HELP_ICON),
                    Command = new Command(async () => await this.OpenHelpContainerAsync()),
                    Priority = 1
                });
            }
        }

        private async Task OpenHelpContainerAsync()
        {
            // HelpView is read again at tap time, so the popup shows whatever the property returns
            // then.
            await this.Navigation.PushPopupAsync(new HelpContainerPopupPage(this.HelpView));

            var result = new HelpTelemetryEvent(ViewModelManager.Instance.IsInSimulation, this.GetType().Name);
            Tracker.TrackEvent(result);
        }
    }
}
