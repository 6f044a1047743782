/*
 * Builds the auto-connect information popup for one access point, backed by a view model created
 * from its id.
 */
using TORMETO.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices
{
    public partial class AutoConnectInformationPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public AutoConnectInformationPopupPage(Guid accessPointId)
        {
            // The view model is set before the XAML loads, so the page's bindings already have it
            // when they are created.
            BindingContext = new AutoConnectInformationViewModel(accessPointId);
            InitializeComponent();
        }
    }
}
