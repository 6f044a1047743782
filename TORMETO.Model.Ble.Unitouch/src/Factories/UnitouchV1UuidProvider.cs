/*
 * Supplies the V1 Unitouch GATT layout: the UUIDs of a write service, a config service and a live
 * service with their characteristics, and builders that turn them into BleServiceDefinition
 * objects. The config and live builders share one shape: global, lights and blinds
 * characteristics, plus an optional actions characteristic appended last. They differ only in
 * UUIDs and properties, because config characteristics are read-only while live ones are readable
 * and notify. Every builder call creates a new definition, so adding the actions characteristic to
 * one result never changes another.
 */
using System;
using System.Collections.Generic;

using ZalviRen.Foundation.BluetoothLE;

using TORMETO.Shared.Extensions;

namespace TORMETO.Model.Ble.Unitouch.Factories
{
  public class UnitouchV1UuidProvider : IUuidProvider
  {
    private const BleCharacteristicProperties READ = BleCharacteristicProperties.Read;
    /// <summary>
    /// Allows both acknowledged writes and writes without response.
    /// </summary>
    private const BleCharacteristicProperties WRITE = BleCharacteristicProperties.Write | BleCharacteristicProperties.WriteWithoutResponse;
    private const BleCharacteristicProperties READ_NOTIFY = BleCharacteristicProperties.Notify | BleCharacteristicProperties.Read;

    /// <summary>
    /// Each UUID property parses its string through ToGuid on every access instead of caching a
    /// Guid.
    /// </summary>
    public Guid WriteServiceUuid => "00000000-0000-0001-0000-00137e5a8eef".ToGuid();
    public Guid WriteServiceResponselessRequestCharacteristicUuid => "00000000-0000-0000-0004-00137e5a8eef".ToGuid();

    /// <summary>
    /// Service UUIDs carry 0001 in their third group and characteristic UUIDs carry 0000. Within
    /// the config and live families, the fourth group counts up from global (ending 00) through
    /// lights and blinds to actions (ending 03).
    /// </summary>
    public Guid ConfigServiceUuid => "00000000-0000-0001-0100-00137e5a8eef".ToGuid();
    public Guid ConfigServiceGlobalCharacteristicUuid => "00000000-0000-0000-0100-00137e5a8eef".ToGuid();
    public Guid ConfigServiceLightsCharacteristicUuid => "00000000-0000-0000-0101-00137e5a8eef".ToGuid();
    public Guid ConfigServiceBlindsCharacteristicUuid => "00000000-0000-0000-0102-00137e5a8eef".ToGuid();
    public Guid ConfigServiceActionsCharacteristicUuid => "00000000-0000-0000-0103-00137e5a8eef".ToGuid();

    public Guid LiveServiceUuid => "00000000-0000-0001-0200-00137e5a8eef".ToGuid();
    public Guid LiveServiceGlobalCharacteristicUuid => "00000000-0000-0000-0200-00137e5a8eef".ToGuid();
    public Guid LiveServiceLightsCharacteristicUuid => "00000000-0000-0000-0201-00137e5a8eef".ToGuid();
    public Guid LiveServiceBlindsCharacteristicUuid => "00000000-0000-0000-0202-00137e5a8eef".ToGuid();
    public Guid LiveServiceActionsCharacteristicUuid => "00000000-0000-0000-0203-00137e5a8eef".ToGuid();

    /// <summary>
    /// The write service exposes a single characteristic, the responseless request one.
    /// </summary>
    public BleServiceDefinition GetWriteServiceDefinition()
    {
      return new BleServiceDefinition(
        WriteServiceUuid,
        new List<BleCharacteristicDefinition>
        {
          new BleCharacteristicDefinition(
            WriteServiceResponselessRequestCharacteristicUuid,
            WRITE, false
          )
        }
      );
    }

    public BleServiceDefinition GetConfigServiceDefinition(bool includeActionCharacteristic = false)
    {
      var serviceDefinition = new BleServiceDefinition(
        ConfigServiceUuid,
        new List<BleCharacteristicDefinition>
        {
          new BleCharacteristicDefinition(
            ConfigServiceGlobalCharacteristicUuid, READ, false
          ),
          new BleCharacteristicDefinition(
            ConfigServiceLightsCharacteristicUuid, READ, false
          ),
          new BleCharacteristicDefinition(
            ConfigServiceBlindsCharacteristicUuid, READ, false
          )
        }
      );
      // Actions are added only when requested and always after blinds, so the characteristic order
      // is global, lights, blinds, then actions.
      if (includeActionCharacteristic)
      {
        serviceDefinition.Characteristics.Add(
          new BleCharacteristicDefinition(
            ConfigServiceActionsCharacteristicUuid, READ, false
          )
        );
      }

      return serviceDefinition;
    }

    /// <summary>
    /// Same layout as the config service, but every characteristic adds Notify to Read.
    /// </summary>
    public BleServiceDefinition GetLiveServiceDefinition(bool includeActionCharacteristic = false)
    {
      var serviceDefinition = new BleServiceDefinition(
        LiveServiceUuid, 
        new List<BleCharacteristicDefinition>
        {
          new BleCharacteristicDefinition(
            LiveServiceGlobalCharacteristicUuid, READ_NOTIFY, false
          ),
          new BleCharacteristicDefinition(
            LiveServiceLightsCharacteristicUuid, READ_NOTIFY, false
          ),
          new BleCharacteristicDefinition(
            LiveServiceBlindsCharacteristicUuid, READ_NOTIFY, false
          )
        }
      );
      if (includeActionCharacteristic)
      {
        serviceDefinition.Characteristics.Add(
          new BleCharacteristicDefinition(
            LiveServiceActionsCharacteristicUuid, READ_NOTIFY, false
          )
        );
      }

      return serviceDefinition;
    }
  }
} 
