/*
 * Shows two temperature section views in a swipeable carousel: the absolute view at position 0 and
 * the relative view at position 1. ViewModel, HasChange and DiscardChangeCommand all forward to
 * whichever view is current. A swipe moves the added/removed lifecycle calls from the old view to
 * the new one and reports the inner section through the base class callback. On Android, every
 * addition after the first rebuilds the carousel with fresh views and resets to position 0.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CarouselView.FormsPlugin.Abstractions;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Interfaces;
using TORMETO.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences.Sections.Temperature
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PreferenceTemperatureCarouselView : BasePreferenceSectionView, IDiscardable
	{
		private readonly Guid _preferenceId;
		private List<BaseSectionView> _views;
		private int _currentCarouselPosition;
		private bool _firstInitOver;

		/// <summary>
		/// Read on each access, so it always follows the view at _currentCarouselPosition.
		/// </summary>
		public override BaseViewModel ViewModel => _views[_currentCarouselPosition].ViewModel;

		public PreferenceTemperatureCarouselView(Guid preferenceId,
			Action<InnerSectionEnum> innerSectionChangedCallback) : base(innerSectionChangedCallback)
		{
			_preferenceId = preferenceId;
			BindingContext = this;
			InitializeComponent();

			Content = CreateCarouselViewControl();
		}

		public override void OnAddedToContentFrame()
		{
			if (Device.RuntimePlatform == Device.Android)
			{
				// The old handler is detached so the dropped carousel no longer updates
				// _currentCarouselPosition, and the position resets so it indexes into the new
				// list.
				if (_firstInitOver)
				{
					if (Content is CarouselViewControl carouselViewControl)
					{
						carouselViewControl.PositionSelected -= HandleCarouselPositionSelected;
					}

					Content = CreateCarouselViewControl();
					_currentCarouselPosition = 0;
				}
				else
				{
					_firstInitOver = true;
				}
			}

			_views[_currentCarouselPosition].OnAddedToContentFrame();
			NotifyInnerSectionChanged(_currentCarouselPosition);
		}

		public override void OnRemovedFromContentFrame()
		{
			_views[_currentCarouselPosition].OnRemovedFromContentFrame();
		}

		#region Discardable

		public bool HasChange
		{
			get
			{
				var hasChange = false;

				if (ViewModel is IDiscardable discardableViewModel)
				{
					hasChange = discardableViewModel.HasChange;
				}

				return hasChange;
			}
		}

		/// <summary>
		/// A new Command is built on each get; it does nothing if the current view model is not
		/// IDiscardable.
		/// </summary>
		public ICommand DiscardChangeCommand => new Command(() =>
		{
			if (ViewModel is IDiscardable discardableViewModel)
			{
				discardableViewModel.DiscardChangeCommand.Execute(null);
			}
		});

		#endregion

		#region Private methods

		private CarouselViewControl CreateCarouselViewControl()
		{
			var carouselViewControl = new CarouselViewControl
			{
				AutomationId = "TemperatureSectionCarousel"
			};

			// Replacing the list drops the previous view instances and their view models.
			_views = new List<BaseSectionView>
			{
				new PreferenceAbsoluteTemperatureView(_preferenceId),
				new PreferenceRelativeTemperatureView(_preferenceId)
			};

			carouselViewControl.ItemsSource = _views;

			carouselViewControl.PositionSelected += HandleCarouselPositionSelected;

			return carouselViewControl;
		}

		private void NotifyInnerSectionChanged(int carouselPosition)
		{
			// Position 0 maps to absolute; any other position maps to relative.
			InnerSectionChangedCallback(carouselPosition == 0
				? InnerSectionEnum.TemperatureAbsolute
				: InnerSectionEnum.TemperatureRelative);
		}

		private void HandleCarouselPositionSelected(object sender, PositionSelectedEventArgs e)
		{
			// The removal uses the old index, so the index is stored last. Example: swiping from 0
			// to 1 removes the absolute view, adds the relative view, reports TemperatureRelative,
			// then stores 1.
			_views[_currentCarouselPosition].OnRemovedFromContentFrame();
			_views[e.NewValue].OnAddedToContentFrame();

			NotifyInnerSectionChanged(e.NewValue);

			_currentCarouselPosition = e.NewValue;
		}

		#endregion
	}
}
