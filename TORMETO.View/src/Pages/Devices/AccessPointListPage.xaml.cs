/*
 * Shows the access point list page. It builds its view model lazily, binds it, and listens to the
 * view model's property changes only while the page is visible. It swaps the filter toolbar item
 * between plain and filled icons to match FiltersActive, and collapses the filter panel when
 * filters turn off. The tap handler and the collapse path share an AsyncLock, so the filter panel
 * animations on this page run one at a time. When the app is suspended on Android, it also starts
 * closing the device connection popup on a background task.
 */
using Nito.AsyncEx;
using TORMETO.View.Controls.Expandables;
using TORMETO.View.Navigation;
using TORMETO.View.Pages.Help;
using TORMETO.View.Services.Managers;
using TORMETO.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Devices
{
	/// <summary>
	/// Represents the Access Point List Page.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccessPointListPage : HelpableDataBindedContentPage
	{
		#region Constants

		/// <summary>
		/// These AutomationIds mark which filter toolbar item is present, so SetFilterToolbarItem
		/// can find and replace either variant.
		/// </summary>
		private const string FILTER_TOOLBAR_ITEM_AUTOMATION_ID = "FilterToolbarItem";

		private const string FILTER_TOOLBAR_ITEM_FILLED_AUTOMATION_ID = "FilterFilledToolbarItem";

		private const string FILTER_TOOLBAR_ITEM_IMAGE_KEY = "ic_filter";

		private const string FILTER_TOOLBAR_ITEM_FILLED_IMAGE_KEY = "ic_filter_filled";

		#endregion

		#region Fields

		private Xamarin.Forms.View _helpView;

		/// <summary>
		/// Filled by the ViewModel getter, which the constructor reads, so this is non-null before
		/// OnAppearing subscribes to it.
		/// </summary>
		private AccessPointListViewModel _viewModel;

		/// <summary>
		/// Shared by the tap handler and the collapse method so their expand and collapse
		/// animations never interleave.
		/// </summary>
		private readonly AsyncLock _animationAsyncLock = new AsyncLock();

		#endregion

		#region Properties

		protected override BaseViewModel ViewModel
		{
			get
			{
				if (_viewModel == null)
				{
					_viewModel = new AccessPointListViewModel();
				}
				return _viewModel;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance from <see cref="AccessPointListPage"/>.
		/// </summary>
		public AccessPointListPage()
		{
			// Reading ViewModel here creates _viewModel before InitializeComponent applies the
			// XAML bindings.
			BindingContext = ViewModel;
			InitializeComponent();
		}

		#endregion

		#region Methods

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Removed again in OnDisappearing, so each appear and disappear pair leaves exactly
			// one subscription.
			_viewModel.PropertyChanged += HandlePropertyChanged;

			MasterDetailNavigationManager.Instance.IsDrawerMenuGestureEnabled = true;

			// Rebuilt on every appearance because FiltersActive changes made while the page was
			// hidden raised no handler.
			SetFilterToolbarItem();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			_viewModel.PropertyChanged -= HandlePropertyChanged;
		}

		public override void OnAppResumed()
		{
			base.OnAppResumed();
			// OnAppSuspended calls OnDisappearing, so calling OnAppearing here restores the
			// subscription without doubling it.
			OnAppearing();
		}

		public override void OnAppSuspended()
		{
			base.OnAppSuspended();
			OnDisappearing();

			if (Device.RuntimePlatform == Device.Android)
			{
				// Not awaited, so suspension continues while the popup closes.
				Task.Run(async () =>
				{
					await MasterDetailNavigationManager.Instance.CloseDeviceConnectionPopupPageAsync(true);
				});
			}
		}

		public override Xamarin.Forms.View HelpView
		{
			get
			{
				if (_helpView == null)
				{
					_helpView = new AccessPointListHelpView();
				}
				return _helpView;
			}
		}

		private async void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// Only FiltersActive is handled; all other property changes are ignored.
				case nameof(AccessPointListViewModel.FiltersActive):
					SetFilterToolbarItem();

					if (!_viewModel.FiltersActive)
					{
						await CollapseFilterExpandableStackLayoutAsync();
					}
					break;
			}
		}

		private void SetFilterToolbarItem()
		{
			// The old item is removed and a new one added, rather than changing its icon in place.
			ToolbarItem oldItem = ToolbarItems.FirstOrDefault(ti => ti.AutomationId == FILTER_TOOLBAR_ITEM_AUTOMATION_ID || ti.AutomationId == FILTER_TOOLBAR_ITEM_FILLED_AUTOMATION_ID);
			if (oldItem != null)
			{
				ToolbarItems.Remove(oldItem);
			}

			ToolbarItems.Add(new ToolbarItem
			{
				AutomationId = _viewModel.FiltersActive ? FILTER_TOOLBAR_ITEM_FILLED_AUTOMATION_ID : FILTER_TOOLBAR_ITEM_AUTOMATION_ID,
				IconImageSource = ImageThemeManager.Instance.GetThemeImageFromResourceKey(_viewModel.FiltersActive ? FILTER_TOOLBAR_ITEM_FILLED_IMAGE_KEY : FILTER_TOOLBAR_ITEM_IMAGE_KEY),
				Text = String.Empty,
				Command = _viewModel.ToggleFiltersCommand
			});
		}

		private void AccessPointListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Unselect item.
			((ListView)sender).SelectedItem = null;
		}

		private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Taps that arrive mid-animation are dropped; the status is checked again inside the
			// lock because it can change while waiting.
			if (FilterExpandableStackLayout.Status == ExpandStatusEnum.Collapsed || FilterExpandableStackLayout.Status == ExpandStatusEnum.Expanded)
			{
				using (await _animationAsyncLock.LockAsync())
				{
					if (FilterExpandableStackLayout.Status == ExpandStatusEnum.Collapsed || FilterExpandableStackLayout.Status == ExpandStatusEnum.Expanded)
					{
						// FilterStackLayout.IsVisible records whether the panel is open. When
						// closing, it is hidden only after the animation time plus 100 ms, for
						// example 250 plus 100, which is 350 ms.
						if (FilterStackLayout.IsVisible)
						{
							FilterExpandableStackLayout.IsExpanded = false;
							await Task.WhenAll(Task.Delay((int)FilterExpandableStackLayout.CollapseAnimationLength + 100), FilterFillerStackLayout.FadeTo(0, FilterExpandableStackLayout.CollapseAnimationLength + 100, Easing.SinIn), FilterSummaryArrowImage.RotateTo(90, FilterExpandableStackLayout.CollapseAnimationLength + 100, Easing.SinIn));
							FilterStackLayout.IsVisible = false;
						}
						else
						{
							// Opacity is reset first so the fade always starts from transparent.
							FilterFillerStackLayout.Opacity = 0;
							FilterStackLayout.IsVisible = true;
							FilterExpandableStackLayout.IsExpanded = true;
							// The arrow turns to 270 here and back to 90 on collapse, so its
							// direction shows the panel state.
							await Task.WhenAll(FilterFillerStackLayout.FadeTo(100, FilterExpandableStackLayout.ExpandAnimationLength + 100, Easing.SinIn), FilterSummaryArrowImage.RotateTo(270, FilterExpandableStackLayout.CollapseAnimationLength + 100, Easing.SinIn));
						}
					}
				}
			}
		}

		private async Task CollapseFilterExpandableStackLayoutAsync()
		{
			// Only an expanded, visible panel is collapsed, so a collapsed or mid-animation panel
			// is left alone.
			if (FilterExpandableStackLayout.Status == ExpandStatusEnum.Expanded)
			{
				using (await _animationAsyncLock.LockAsync())
				{
					if (FilterExpandableStackLayout.Status == ExpandStatusEnum.Expanded && FilterStackLayout.IsVisible)
					{
						FilterExpandableStackLayout.IsExpanded = false;
						await Task.WhenAll(Task.Delay((int)FilterExpandableStackLayout.CollapseAnimationLength + 100), FilterFillerStackLayout.FadeTo(0, FilterExpandableStackLayout.CollapseAnimationLength + 100, Easing.SinIn), FilterSummaryArrowImage.RotateTo(90, FilterExpandableStackLayout.CollapseAnimationLength + 100, Easing.SinIn));
						FilterStackLayout.IsVisible = false;
					}
				}
			}
		}

		#endregion
	}
}
