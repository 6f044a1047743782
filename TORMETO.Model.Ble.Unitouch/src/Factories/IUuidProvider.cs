using System;

using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Model.Ble.Unitouch.Factories
{
  /// <summary>
  /// Service and characteristic UUIDs of one panel version, and the service definitions to connect with.
  /// </summary>
  public interface IUuidProvider
  {
    Guid WriteServiceResponselessRequestCharacteristicUuid { get; }

    Guid ConfigServiceUuid { get; }
    Guid ConfigServiceGlobalCharacteristicUuid { get; }
    Guid ConfigServiceLightsCharacteristicUuid { get; }
    Guid ConfigServiceBlindsCharacteristicUuid { get; }
    Guid ConfigServiceActionsCharacteristicUuid { get; }

    Guid LiveServiceGlobalCharacteristicUuid { get; }
    Guid LiveServiceLightsCharacteristicUuid { get; }
    Guid LiveServiceBlindsCharacteristicUuid { get; }
    Guid LiveServiceActionsCharacteristicUuid { get; }

    BleServiceDefinition GetWriteServiceDefinition();
    BleServiceDefinition GetConfigServiceDefinition(bool includeActionCharacteristic = false);
    BleServiceDefinition GetLiveServiceDefinition(bool includeActionCharacteristic = false);
  }
}
