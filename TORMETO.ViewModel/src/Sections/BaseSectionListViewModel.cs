/*
 * Base for a screen that shows one row view model per part of the connected device. The
 * constructor captures that device weakly and builds the rows through the abstract
 * CreateItemViewModels. Appearance and disappearance are passed on to every row. When the manager
 * reports a restored connection the rows are rebuilt from the device, and if that fails the screen
 * navigates to the access point list with a ConnectionFailed reason.
 */
using System;
using System.Collections.Generic;
using TORMETO.Model;
using TORMETO.Model.Shared;
using TORMETO.ViewModel.Navigation;
using TORMETO.ViewModel.Navigation.Request;
using TORMETO.ViewModel.Navigation.Request.Args;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Interfaces;

namespace TORMETO.ViewModel.Sections
{
    public abstract class BaseSectionListViewModel<TItemViewModel> : BaseViewModel where TItemViewModel : BaseViewModel
    {

        #region Fields

        ObservableRangeCollection<TItemViewModel> _items;

        #endregion


        #region Properties

        protected Guid DeviceId { get; }

        /// <summary>
        /// Settable so a subclass can point it at a newer connected device object after a
        /// reconnect.
        /// </summary>
        protected WeakReference<IDeviceModel> DeviceModel { get; set; }

        /// <summary>
        /// Stays null when no device was connected at construction.
        /// </summary>
        public ObservableRangeCollection<TItemViewModel> Items
        {
            get => _items;
            private set => SetProperty(ref _items, value);
        }

        #endregion


        #region Constructors

        protected BaseSectionListViewModel()
        {
            DeviceModel = new WeakReference<IDeviceModel>(ModelManager.Instance.ConnectedDevice);

            if (DeviceModel.TryGetTarget(out IDeviceModel deviceModel))
            {
                DeviceId = deviceModel.DeviceId;

                // This call runs before any derived constructor body, so overrides of
                // CreateItemViewModels must not depend on state set there.
                Items = new ObservableRangeCollection<TItemViewModel>(CreateItemViewModels(deviceModel));
            }
        }

        #endregion


        #region Public Methods

        public override void OnAppearing()
        {
            base.OnAppearing();

            OnItemsAppearing();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            OnItemsDisappearing();
        }

        #endregion


        #region Protected Methods

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            ViewModelManager.Instance.ConnectionRestored += ViewModelManager_ConnectionRestored;

            RegisterToItems();
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ViewModelManager.Instance.ConnectionRestored -= ViewModelManager_ConnectionRestored;
        }

        protected abstract IEnumerable<TItemViewModel> CreateItemViewModels(IDeviceModel deviceModel);

        protected virtual void RefreshItems(IEnumerable<TItemViewModel> itemViewModels)
        {
            Items.ResetCollectionWith(itemViewModels);
        }

        protected virtual bool OnConnectionRestored()
        {
            return RegisterToItems();
        }

        /// <summary>
        /// Rows are rebuilt in order: the old rows disappear, the new ones replace them, and then
        /// they appear. Returns false and changes nothing when not connected or when the device
        /// object has been collected.
        /// </summary>
        protected virtual bool RegisterToItems()
        {
            bool isSuccess = false;

            if (ModelManager.Instance.IsConnected && DeviceModel.TryGetTarget(out IDeviceModel deviceModel))
            {
                OnItemsDisappearing();

                IEnumerable<TItemViewModel> itemViewModels = CreateItemViewModels(deviceModel);

                // A null sequence leaves the current rows in place, though they are still told to
                // appear again.
                if (itemViewModels != null)
                {
                    RefreshItems(itemViewModels);
                }

                OnItemsAppearing();

                isSuccess = true;
            }

            return isSuccess;
        }

        void HandleConnectionRestore()
        {
            // Covers both a lost connection and a collected device, since either one makes
            // registration return false.
            if (!OnConnectionRestored())
            {
                NavigationService.Navigate<AccessPointListNavigationRequest>(new AccessPointListNavigationRequest
                {
                    DeviceConnectionFailedNavigationRequestArgs = new DeviceConnectionFailedNavigationRequestArgs
                    {
                        DeviceId = DeviceId,
                        DeviceName = Title,
                        DisconnectionReason = DisconnectionReasonEnum.ConnectionFailed
                    }
                });
            }
        }

        void ViewModelManager_ConnectionRestored(object sender, System.EventArgs e)
        {
            HandleConnectionRestore();
        }

        void OnItemsAppearing()
        {
            // With no rows yet it tries to build them instead of notifying; when not connected
            // this does nothing.
            if (Items is null)
            {
                RegisterToItems();
            }
            else
            {
                foreach (TItemViewModel itemViewModel in Items)
                {
                    itemViewModel.OnAppearing();
                }
            }
        }

        void OnItemsDisappearing()
        {
            if (Items != null)
            {
                foreach (TItemViewModel itemViewModel in Items)
                {
                    itemViewModel.OnDisappearing();
                }
            }
        }

        #endregion
    }
}
