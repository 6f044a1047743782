/*
 * Supplies the Bluetooth LE UUIDs and the service layouts for a three-service protocol: write,
 * config and live. Each service builder creates a fresh definition from the UUID properties and
 * one of the permission constants. The config and live layouts share the same characteristic
 * order, and the actions characteristic is optional in both.
 */
namespace TORMETO.Model.Ble.Unitouch.Factories
{
    using System;
    using System.Collections.Generic;
    using ZalviRen.Foundation.BluetoothLE;
    using TORMETO.Shared.Extensions;

    public class UnitouchV2UuidProvider : IUuidProvider
    {

        #region - Properties -

        /// <summary>
        /// Config characteristics use this flag, so they can only be read.
        /// </summary>
        private const BleCharacteristicProperties READ = BleCharacteristicProperties.Read;
        /// <summary>
        /// Combines both write modes so the request characteristic accepts writes with or without
        /// an acknowledgement.
        /// </summary>
        private const BleCharacteristicProperties WRITE = BleCharacteristicProperties.Write | BleCharacteristicProperties.WriteWithoutResponse;
        private const BleCharacteristicProperties READ_NOTIFY = BleCharacteristicProperties.Read | BleCharacteristicProperties.Notify;
        #endregion

        
        /// <summary>
        /// Each getter parses its string again on every access. All UUIDs share the final segment.
        /// The first segment names the service (00000000, 00010000, 00020000), and its low digits
        /// number the characteristics within that service.
        /// </summary>
        public Guid WriteServiceUuid => "00000000-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid WriteServiceResponselessRequestCharacteristicUuid => "00000004-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid ConfigServiceUuid => "00010000-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid ConfigServiceGlobalCharacteristicUuid => "00010001-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid ConfigServiceLightsCharacteristicUuid => "00010002-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid ConfigServiceBlindsCharacteristicUuid => "00010003-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid ConfigServiceActionsCharacteristicUuid => "00010004-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid LiveServiceUuid => "00020000-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid LiveServiceGlobalCharacteristicUuid => "00020001-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid LiveServiceLightsCharacteristicUuid => "00020002-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid LiveServiceBlindsCharacteristicUuid => "00020003-0000-0000-0000-00137e5a8eef".ToGuid();

        public Guid LiveServiceActionsCharacteristicUuid => "00020004-0000-0000-0000-00137e5a8eef".ToGuid();

        /// <summary>
        /// Builds a new single-characteristic service on every call, so callers can change the
        /// returned definition without affecting later calls.
        /// </summary>
        public BleServiceDefinition GetWriteServiceDefinition()
        {
            var service =
                new BleServiceDefinition(this.WriteServiceUuid,
                    new List<BleCharacteristicDefinition> {
                        new BleCharacteristicDefinition(this.WriteServiceResponselessRequestCharacteristicUuid, WRITE, false)
                    });

            return service;
        }

        /// <summary>
        /// The config characteristics are read-only, and their list order is global, lights,
        /// blinds.
        /// </summary>
        public BleServiceDefinition GetConfigServiceDefinition(bool includeActionCharacteristic = false)
        {
            var service =
                new BleServiceDefinition(this.ConfigServiceUuid,
                    new List<BleCharacteristicDefinition> {
                        new BleCharacteristicDefinition(this.ConfigServiceGlobalCharacteristicUuid, READ, false),
                        new BleCharacteristicDefinition(this.ConfigServiceLightsCharacteristicUuid, READ, false),
                        new BleCharacteristicDefinition(this.ConfigServiceBlindsCharacteristicUuid, READ, false)
                    });

            // The actions characteristic is appended last. For example, passing true yields four
            // characteristics in the order global, lights, blinds, actions.
            if(includeActionCharacteristic) {
                service.Characteristics.Add(new BleCharacteristicDefinition(this.ConfigServiceActionsCharacteristicUuid, READ, false));
            }

            return service;
        }

        /// <summary>
        /// Mirrors the config layout, but every characteristic adds Notify to Read so updates can
        /// be pushed. Passing true appends the actions characteristic as the fourth entry.
        /// </summary>
        public BleServiceDefinition GetLiveServiceDefinition(bool includeActionCharacteristic = false)
        {
            var service =
                new BleServiceDefinition(this.LiveServiceUuid,
                    new List<BleCharacteristicDefinition> {
                        new BleCharacteristicDefinition(this.LiveServiceGlobalCharacteristicUuid, READ_NOTIFY, false),
                        new BleCharacteristicDefinition(this.LiveServiceLightsCharacteristicUuid, READ_NOTIFY, false),
                        new BleCharacteristicDefinition(this.LiveServiceBlindsCharacteristicUuid, READ_NOTIFY, false)
                    });

            if(includeActionCharacteristic) {
                service.Characteristics.Add(new BleCharacteristicDefinition(this.LiveServiceActionsCharacteristicUuid, READ_NOTIFY, false));
            }

            return service;
        }
    }
}
