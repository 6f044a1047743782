/*
 * Shows the blind groups list, bound to a lazily created DeviceBlindGroupsViewModel, and keeps an
 * EcoVue toolbar item in step with that model's EcoVue value. While the page is visible it listens
 * for EcoVue changes and rebuilds the item on the main thread. App resume and suspend are passed
 * on to the view model's OnAppearing and OnDisappearing.
 */
using System.Collections.Generic;
using System.Linq;
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Logging;
using TORMETO.ViewModel;
using TORMETO.ViewModel.Sections;
using TORMETO.ViewModel.Sections.Blinds.Devices.Groups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices.Sections.Blinds
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeviceBlindGroupsPage : TORMETODataBindedContentPage
	{
		#region Fields

		private DeviceBlindGroupsViewModel _viewModel;
		private static ILog Log => LogProvider.For<DeviceBlindGroupsPage>();

		#endregion

		#region Constructors

		public DeviceBlindGroupsPage()
		{
			// Reading ViewModel here creates _viewModel, so later handlers can use the field
			// directly; it is set before InitializeComponent so XAML bindings resolve against it.
			BindingContext = ViewModel;
			InitializeComponent();
		}

		#endregion

		#region Properties

		protected override BaseViewModel ViewModel
		{
			get
			{
				if (_viewModel == null)
				{
					_viewModel = new DeviceBlindGroupsViewModel();
				}

				return _viewModel;
			}
		}

		#endregion

		#region Overrides

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Removed again in OnDisappearing, so the page reacts only while shown.
			_viewModel.PropertyChanged += ViewModel_PropertyChanged;
			SetEcovueToolbarItem();
			TORMETO.View.Navigation.MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = false;
		}

		public override void OnAppResumed()
		{
			base.OnAppResumed();
			_viewModel.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			_viewModel.PropertyChanged -= ViewModel_PropertyChanged;
		}

		public override void OnAppSuspended()
		{
			base.OnAppSuspended();
			_viewModel.OnDisappearing();
		}
		#endregion


		#region Event Handlers
		/// <summary>
		/// Clearing the selection after each tap leaves no row highlighted.
		/// </summary>
		private void BlindGroupsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			(sender as ListView).SelectedItem = null;
		}

		private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(_viewModel.EcoVue):
					// Toolbar items are changed on the main thread, whichever thread raised the
					// event.
					Device.BeginInvokeOnMainThread(() =>
					{
						SetEcovueToolbarItem();
					});
					break;
			}
		}

        #endregion

        #region Methods
        private void SetEcovueToolbarItem()
        {
            // Found by AutomationId, which must match the one given when the item is added below.
            var item = ToolbarItems.FirstOrDefault(ti => ti.AutomationId == "EcovueToolbarItem");
            if (item != null)
            {
                switch (_viewModel.EcoVue)
                {
                    case EcoVueEnum.Level_1:
                    case EcoVueEnum.Level_2:
                    case EcoVueEnum.Level_3:
					case EcoVueEnum.Unknown:
						// The icon name uses the enum's integer value, so each of these values
						// maps to its own icon resource.
						item.IconImageSource = $"ic_ecovue_{(int)_viewModel.EcoVue}";
						break;
                    case EcoVueEnum.None:
                        ToolbarItems.Remove(item);
                        break;
                }
            }
            else if (_viewModel.EcoVue != EcoVueEnum.None)
            {
                ToolbarItems.Add(new ToolbarItem { AutomationId = "EcovueToolbarItem", Text = string.Empty, IconImageSource = $"ic_ecovue_{(int)_viewModel.EcoVue}" });
            }
        }
        #endregion Methods
    }
}
