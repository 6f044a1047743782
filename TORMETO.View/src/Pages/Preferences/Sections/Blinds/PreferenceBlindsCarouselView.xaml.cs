/*
 * Shows three blind-preference section views in a swipeable carousel and makes it act as one
 * section. The view model and the discard members always follow the page currently shown. Add and
 * remove lifecycle calls are forwarded to that page. The parent is told whether the no-rotation
 * page or a rotated page is visible.
 */
using CarouselView.FormsPlugin.Abstractions;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Pages.Preferences.Sections.Blinds
{
	[XamlCompilation(XamlCompilationOptions.Compile)]    
	public partial class PreferenceBlindsCarouselView : BasePreferenceSectionView, IDiscardable
    {
        #region Fields

        private readonly Guid _preferenceId;

        private List<BaseSectionView> _views;
        /// <summary>
        /// Index into _views of the page being shown; ViewModel, lifecycle forwarding and HasChange
        /// all read through it.
        /// </summary>
        private int _currentCarouselPosition;

        /// <summary>
        /// Lets the first Android add reuse the carousel built by the constructor instead of
        /// rebuilding it.
        /// </summary>
        private bool _firstInitOver;

        #endregion

        #region Properties

        /// <summary>
        /// Resolved on every read, so after a swipe it returns the new page's view model.
        /// </summary>
        public override TORMETO.ViewModel.BaseViewModel ViewModel { get => _views[_currentCarouselPosition].ViewModel; }

        #endregion

        #region Constructor

        public PreferenceBlindsCarouselView(Guid preferenceId, Action<InnerSectionEnum> innerSectionChangedCallback) 
                                            : base(innerSectionChangedCallback)
        {
            _preferenceId = preferenceId;

            BindingContext = this;

            InitializeComponent();
            
            // Building the carousel also fills _views, which must exist before ViewModel or any
            // lifecycle method runs.
            Content = CreateCarouselViewControl();
        }

        #endregion

        #region Public Methods

        public override void OnAddedToContentFrame()
        {
            // On Android, every add after the first throws away the old carousel and builds new
            // page views, so the section reopens on the first page.
            if (Device.RuntimePlatform == "Android")
            {
                if (_firstInitOver)
                {
                    var carouselView = this.Content as CarouselViewControl;
                    if (carouselView != null)
                    {
                        // Detaching the old control keeps its events from moving the index of the
                        // new list.
                        carouselView.PositionSelected -= HandleCarouselPositionSelected;
                    }
                    Content = CreateCarouselViewControl();
                    // Tracking restarts at the first page of the rebuilt list.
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

        #endregion

        #region IDiscardable Members

        public bool HasChange
        {
            get
            {
                bool hasChange = false;
                // Reports no change when the current page's view model does not implement
                // IDiscardable.
                if (this.ViewModel is IDiscardable discardableViewModel)
                {
                    hasChange = discardableViewModel.HasChange;
                }
                return hasChange;
            }
        }

        public ICommand DiscardChangeCommand
        {
            get
            {
                // A new command is made on each read; it looks up ViewModel when run, so it
                // discards on whatever page is shown at that moment.
                return new Command(
                    () => {
                        (this.ViewModel as IDiscardable)?.DiscardChangeCommand.Execute(null);
                    }
                );
            }
        }
        #endregion

        #region Private Methods

        private CarouselViewControl CreateCarouselViewControl()
        {
            var carouselViewControl = new CarouselViewControl
            {
                AutomationId = "BlindsSectionCarousel"
            };
            // Replaces _views on each rebuild; index 0 must stay the no-rotation view, because
            // NotifyInnerSectionChanged maps position 0 to it.
            carouselViewControl.ItemsSource = _views = new List<BaseSectionView>(new BaseSectionView[]
            {
                new PreferenceNoRotationBlindsView(_preferenceId),
                new PreferencePositiveBlindsView(_preferenceId),
                new PreferenceInfiniteBlindsView(_preferenceId)
            });

            carouselViewControl.PositionSelected += HandleCarouselPositionSelected;

            return carouselViewControl;
        }

        private void NotifyInnerSectionChanged(int carouselPosition)
        {
            // Position 0 reports NoRotationView; positions 1 and 2 both report OtherRotatedView.
            InnerSectionChangedCallback(
                carouselPosition == 0
                  ? InnerSectionEnum.Preferences_Blinds_NoRotationView
                  : InnerSectionEnum.Preferences_Blinds_OtherRotatedView
            );

        }

        private void HandleCarouselPositionSelected(object sender, PositionSelectedEventArgs e)
        {
            // The index is updated last so the old page is removed before it changes. For a move
            // from 0 to 2: view 0 is removed, view 2 is added, OtherRotatedView is reported, then
            // the index becomes 2.
            _views[_currentCarouselPosition].OnRemovedFromContentFrame();
            _views[e.NewValue].OnAddedToContentFrame();
            NotifyInnerSectionChanged(e.NewValue);

            _currentCarouselPosition = e.NewValue;
        }

        #endregion
    }
}
