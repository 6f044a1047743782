/*
 * Decides from a BLE advertisement whether a device should become a Unitouch access point, then
 * builds its model. Both public methods first split the advertisement into its 128-bit service
 * list, complete local name and manufacturer data. ShouldCreateAccessPoint also requires a signal
 * floor, a known config service UUID and nonzero capabilities. CreateAccessPoint only needs the
 * three parts, and it picks the V1 or V2 UUID provider for the model. Manufacturer data is decoded
 * by a new ManufacturerDataParser on every call.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ZalviRen.Foundation.BluetoothLE;

using TORMETO.Model.Ble.Unitouch.Models;
using TORMETO.Model.Ble.Unitouch.ProtocolBuffer.ManufacturerData;

using TORMETO.Shared.Exceptions;

using TORMETO.Model.Shared.Ble;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Extensions;

using TORMETO.Model.Shared.Logging;

namespace TORMETO.Model.Ble.Unitouch.Factories
{
  public class UnitouchAccessPointFactory : IAccessPointFactory
  {
    private static ILog Log => LogProvider.For<UnitouchAccessPointFactory>();

    /// <summary>
    /// The signal floor is inclusive: an RSSI of -85 passes and -86 does not.
    /// </summary>
    private const int MINIMUM_RSSI = -85;

    private readonly IUuidProvider _uuidProviderV1;
    private readonly IUuidProvider _uuidProviderV2;
    
    public UnitouchAccessPointFactory() : base()
    {
      _uuidProviderV1 = new UnitouchV1UuidProvider();
      _uuidProviderV2 = new UnitouchV2UuidProvider();

      // Holds the config service UUID of both protocol generations, V1 first and then V2.
      ServiceUuids = new Guid[] 
      {
        _uuidProviderV1.ConfigServiceUuid,
        _uuidProviderV2.ConfigServiceUuid
      };
    }

    public Guid[] ServiceUuids { get; }

    public bool ShouldCreateAccessPoint(IList<BleAdvertisementValue> advertisementValues, int rssi)
    {
      bool value = false;
      try
      {
        bool rssiCheck = rssi >= MINIMUM_RSSI;
        var (serviceArray, nameArray, manufacturerDataArray) = GetAdvertisementValueArrays(advertisementValues);
        if (serviceArray != null && nameArray != null && manufacturerDataArray != null && rssiCheck)
        {
          // The V2 UUID is tested first, and either generation is accepted.
          if (serviceArray.ByteArrayIsGuid(_uuidProviderV2.ConfigServiceUuid) ||
              serviceArray.ByteArrayIsGuid(_uuidProviderV1.ConfigServiceUuid))
          {
            // A device that advertises zero capabilities is rejected even when every other check
            // passes.
            value = ParseManufacturerData(manufacturerDataArray).Capabilities != 0;
          }
        }
      }
      catch (Exception ex)
      {
        // Any failure, including a malformed manufacturer payload, is logged wrapped in
        // ReadAdvertisementException, and the method returns false instead of throwing.
        Log.ErrorException(ex.Message, new ReadAdvertisementException(ex));
      }
      return value;
    }

    public IAccessPointModel CreateAccessPoint(BleDeviceBase deviceBase, int rssi, IList<BleAdvertisementValue> advertisementValues)
    {
      UnitouchAccessPointModel accessPoint = null;
      var (serviceArray, nameArray, mfrDataArray) = GetAdvertisementValueArrays(advertisementValues);
      // No RSSI or capability check is made here, and a missing part is the only thing that yields
      // a null result. Exceptions from parsing are not caught.
      if (serviceArray != null && nameArray != null && mfrDataArray != null)
      {
        // Any service list that is not the V2 config UUID falls back to V1 without being checked
        // against the V1 UUID.
        IUuidProvider uuidProvider = (serviceArray.ByteArrayIsGuid(_uuidProviderV2.ConfigServiceUuid)) ? _uuidProviderV2 : _uuidProviderV1;
        string deviceName = ParseName(nameArray);
        var manufacturerData = ParseManufacturerData(mfrDataArray);
        accessPoint = new UnitouchAccessPointModel(deviceBase)
        {
          Id = deviceBase.Id,
          Name = deviceName,
          RSSI = rssi,
          ConfigurationRevision = manufacturerData.Revision,
          DeviceSection = manufacturerData.Capabilities,
          UuidProvider = uuidProvider
        };

      }
      return accessPoint;
    }

    private (byte[] ServiceList, byte[] Name, byte[] ManufacturerData) GetAdvertisementValueArrays(IList<BleAdvertisementValue> values)
    {
      byte[] serviceList = null;
      byte[] name = null;
      byte[] data = null;
      // A null entry is skipped and other types are ignored. When several entries share a type,
      // the last one wins, and a part that never appears stays null.
      foreach (var val in values)
      {
        if (val != null)
        {
          switch (val.Type)
          {
            case AdvertisingDataType.CompleteList128BitServices:
            case AdvertisingDataType.IncompleteList128BitServices:
              serviceList = val.Data;
              break;
            case AdvertisingDataType.CompleteLocalName:
              name = val.Data;
              break;
            case AdvertisingDataType.ManufacturerSpecificData:
              data = val.Data;
              break;
          }
        }
      }
      return (serviceList, name, data);
    }

    private string ParseName(byte[] payload)
    {
      // The name bytes are decoded as UTF-8 with no trimming.
      return Encoding.UTF8.GetString(payload);
    }

    private ManufacturerDataEntity ParseManufacturerData(byte[] payload)
    {
      var parser = new ManufacturerDataParser();
      return parser.Parse(payload);
    }
  }
}
