/*
 * Code-behind for the device custom-actions section, which binds a new
 * DeviceCustomActionsViewModel and clears list selections so items can be tapped again.
 */
using TORMETO.Model.Shared.Logging;
using TORMETO.ViewModel.Sections.Actions.Devices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Actions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceCustomActionsView : BaseSectionView
    {
        /// <summary>
        /// Expression-bodied, so the logger is fetched from LogProvider on every access.
        /// </summary>
        private static ILog Log => LogProvider.For<DeviceCustomActionsView>();
        
        public DeviceCustomActionsView() : base(new DeviceCustomActionsViewModel())
        {
            Log.Trace("Constructor for DeviceCustomActionsViewModel");
            
            // Assigned before InitializeComponent so bindings declared in the XAML resolve against
            // the view model as they are created.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        private void ActionList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Re-enables having no selection in the list so that touching can happen
            ((ListView) sender).SelectedItem = null;
        }
    }
}
