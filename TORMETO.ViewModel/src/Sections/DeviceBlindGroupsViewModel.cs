/*
 * Screen that lists the connected device's blind groups and chooses a row view model for each
 * group by its blind configuration.
 */
using System.Collections.Generic;
using System.Linq;
using TORMETO.ViewModel.Sections.Blinds.Devices.Groups;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Sections
{
    public class DeviceBlindGroupsViewModel : BaseSectionGroupViewModel<BaseDeviceBlindGroupItemViewModel>
    {

        #region Constructors

        public DeviceBlindGroupsViewModel()
        {
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// A null device gives a null sequence. The Select is lazy, so new row objects are created
        /// each time the result is enumerated.
        /// </summary>
        protected override IEnumerable<BaseDeviceBlindGroupItemViewModel> CreateItemViewModels(IDeviceModel deviceModel)
            => deviceModel?.BlindGroups.Select(CreateBaseDeviceBlindGroupItemViewModel);

        BaseDeviceBlindGroupItemViewModel CreateBaseDeviceBlindGroupItemViewModel(IDeviceBlindGroupModel blindGroupModel)
        {
            // Positive bead-chain and duolight configurations get positive-rotation rows and
            // unlimited ones get infinite-rotation rows. Any other value, including one added to
            // the enum later, falls to the no-rotation row.
            switch (blindGroupModel.BlindConfiguration)
            {
                case BlindConfigurationEnum.BeadChainPositive:
                case BlindConfigurationEnum.PositiveDuolight:
                    return new DeviceBlindGroupItemPositiveRotationViewModel(blindGroupModel);

                case BlindConfigurationEnum.BeadChainUnlimited:
                case BlindConfigurationEnum.UnlimitedDuolight:
                    return new DeviceBlindGroupItemInfiniteRotationViewModel(blindGroupModel);

                default:
                    return new DeviceBlindGroupItemNoRotationViewModel(blindGroupModel);
            }
        }

        #endregion
    }
}
