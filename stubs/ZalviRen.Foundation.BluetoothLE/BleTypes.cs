// Stand-in for the BLE foundation library (ZalviRen.Foundation.BluetoothLE): the types and members the app calls.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZalviRen.Foundation.BluetoothLE
{
    public enum BleAdapterState { Unavailable, PoweredOff, PoweredOn }

    // AD type codes of the BLE specification.
    public enum AdvertisingDataType : byte
    {
        IncompleteList128BitServices = 0x06,
        CompleteList128BitServices = 0x07,
        CompleteLocalName = 0x09,
        ManufacturerSpecificData = 0xFF
    }

    // GATT characteristic property bits.
    [Flags]
    public enum BleCharacteristicProperties
    {
        Read = 0x02,
        WriteWithoutResponse = 0x04,
        Write = 0x08,
        Notify = 0x10
    }

    public class BleAdvertisementValue
    {
        public BleAdvertisementValue(AdvertisingDataType type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public AdvertisingDataType Type { get; }

        // The AD payload, without its length and type bytes.
        public byte[] Data { get; }
    }

    public class BleCharacteristicDefinition
    {
        public BleCharacteristicDefinition(Guid uuid, BleCharacteristicProperties properties, bool isOptional)
        {
            Uuid = uuid;
        }

        public Guid Uuid { get; }
    }

    public class BleServiceDefinition
    {
        public BleServiceDefinition(Guid serviceUuid, IList<BleCharacteristicDefinition> characteristics)
        {
            Characteristics = characteristics;
        }

        public IList<BleCharacteristicDefinition> Characteristics { get; }
    }

    public class BleCharacteristicNotFoundException : Exception
    {
        public BleCharacteristicNotFoundException(Guid uuid) : base($"Characteristic {uuid} not found.") { }
    }

    public abstract class BleCharacteristicBase
    {
        public abstract Task<byte[]> ReadAsync();
        public abstract Task WriteAsync(byte[] value);
    }

    // A link to a connected device. Characteristics are looked up by UUID across the services given to ConnectAsync.
    public abstract class BleConnection
    {
        // Raised when the link is lost without DisconnectAsync.
        public event EventHandler Disconnected;

        public abstract BleCharacteristicBase GetCharacteristic(Guid characteristicUuid);
        public abstract Task<int> GetConnectedRSSI();
        public abstract Task DisconnectAsync();

        protected void OnDisconnected() => Disconnected?.Invoke(this, EventArgs.Empty);
    }

    public abstract class BleDeviceBase
    {
        public Guid Id { get; protected set; }

        public abstract Task<BleConnection> ConnectAsync(IEnumerable<BleServiceDefinition> services, CancellationToken ct);
    }

    public class BleScanResultEventArgs : EventArgs
    {
        public BleScanResultEventArgs(BleDeviceBase device, int rssi, IList<BleAdvertisementValue> values)
        {
            Device = device;
            Rssi = rssi;
            Values = values;
        }

        public BleDeviceBase Device { get; }
        public int Rssi { get; }
        public IList<BleAdvertisementValue> Values { get; }
    }

    public interface IBleAdapter
    {
        BleAdapterState State { get; }
        event EventHandler<BleAdapterState> StateChanged;

        // Advertisements of devices offering one of the services are raised through DeviceAdvertised until StopScan.
        event EventHandler<BleScanResultEventArgs> DeviceAdvertised;
        void StartScan(Guid[] serviceUuids);
        void StopScan();
    }
}
