/*
 * Presents one scene's details as a flat list of row view models, plus a live active flag. The
 * constructor resolves the scene name and creates an adapter, passing it the property-change
 * handler and Refresh as callbacks. CreateItemViewModels looks the scene up on the supplied
 * device. It groups the details by the device's section order, putting a separator between groups
 * and a header above light and blind groups. Event registration on the adapter follows this view
 * model's own register and unregister calls.
 */
using TORMETO.Model;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;
using TORMETO.ViewModel.Sections.Scenes.Devices.Details;
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceSceneDetailListViewModel : BaseSectionGroupViewModel<BaseDeviceSceneDetailListItemViewModel>
    {
        private readonly int _sceneId;
        private readonly DeviceSceneDetailModelAdapter _sectionModelAdapter;
        private bool _isSceneActive;

        public string SceneName { get; }

        public bool IsSceneActive
        {
            get
            {
                return _isSceneActive;
            }
            internal set
            {
                SetProperty(ref _isSceneActive, value);
            }
        }

        public DeviceSceneDetailListViewModel(int sceneId)
            : base()
        {
            _sceneId = sceneId;
            // First throws if the connected device has no scene with this id.
            this.SceneName = ModelManager.Instance.ConnectedDevice.Scenes.First(s => s.Id == _sceneId).Name;
            // The adapter calls back into HandleModelPropertyChanged and Refresh, which both
            // update IsSceneActive.
            _sectionModelAdapter = new DeviceSceneDetailModelAdapter(sceneId, HandleModelPropertyChanged, Refresh);

            _sectionModelAdapter.Initialize();
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            _sectionModelAdapter.RegisterEvents();
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();
            _sectionModelAdapter.UnregisterEvents();
        }

        protected override void RefreshItems(IEnumerable<BaseDeviceSceneDetailListItemViewModel> itemViewModels)
        {
            // The list is replaced wholesale rather than diffed.
            Items.Clear();
            Items.AddRange(itemViewModels, NotifyCollectionChangedAction.Add);
        }

        protected override IEnumerable<BaseDeviceSceneDetailListItemViewModel> CreateItemViewModels(IDeviceModel deviceModel)
        {
            var sceneModel = deviceModel.Scenes.First(s => s.Id == _sceneId);
            return GenerateSceneDetailViewModels(sceneModel.SceneDetails);
        }

        private IEnumerable<BaseDeviceSceneDetailListItemViewModel> GenerateSceneDetailViewModels(IEnumerable<IDeviceSceneDetail> sceneDetails)
        {
            // Tracks whether any group has been emitted yet, so separators go only between groups
            // and never before the first one.
            bool isFirst = true;
            var vmList = new List<BaseDeviceSceneDetailListItemViewModel>();

            // Sections follow the connected device's ordering, and alarm-clock details are never
            // shown. Details whose section is missing from that ordering are dropped.
            foreach (DeviceSectionEnum section in ModelManager.Instance.ConnectedDevice.OrderedDeviceSections.Where(dse => dse != DeviceSectionEnum.AlarmClock))
            {
                // Sections with no details produce no rows at all, not even a header or a
                // separator.
                var vmListToAdd = sceneDetails.Where(s => s.Section == section).Select(s => DeviceSceneDetailViewModelFactory.CreateItemViewModel(s)).ToList();
                if (vmListToAdd.Any())
                {
                    // Add separator
                    if (!isFirst)
                        vmList.Add(DeviceSceneDetailViewModelFactory.CreateSeparatorViewModel());

                    // Add header
                    if (section == DeviceSectionEnum.Lights || section == DeviceSectionEnum.Blinds)
                        vmList.Add(DeviceSceneDetailViewModelFactory.CreateHeaderViewModel(section, vmListToAdd.Count));

                    // Add items
                    vmList.AddRange(vmListToAdd);
                    isFirst = false;
                }
            }

            return vmList;
        }

        private void Refresh(IDeviceSceneModel sceneModel)
        {
            this.IsSceneActive = sceneModel.IsActive;
        }

        private void HandleModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Senders that are not scene models are ignored, and only IsActive is mirrored.
            IDeviceSceneModel sceneModel = sender as IDeviceSceneModel;
            if (sceneModel != null)
            {
                switch (e.PropertyName)
                {
                    case nameof(sceneModel.IsActive):
                        this.IsSceneActive = sceneModel.IsActive;
                        break;
                }
            }
        }
    }
}
