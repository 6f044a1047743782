// Stand-in for the BLE radio and the wall devices (MockBleAdapter of the BLE foundation library). It advertises four
// simulated Unitouch panels (V2 UUIDs). Each encodes its configuration the way TORMETO.Model.Ble.Unitouch's parsers read it, keeps live data
// that the app's 8-byte write frames change and that the next poll reads back, and reports a fixed RSSI.
// Byte layouts follow TORMETO.Model.Ble.Unitouch's parsers, live-data reads and write requests. Enum numbers below must match TORMETO.Shared.Enums.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZalviRen.Foundation.BluetoothLE
{
    public class MockBleAdapter : IBleAdapter
    {
        // DeviceSectionEnum bits, LightConfigurationEnum bits, BlindConfigurationEnum, TemperatureSetpointModeEnum and
        // GlobalControlSchemeEnum values.
        // The device page picks the global blinds view from Louvers*Rotation (1, 2), a group's view from BeadChain* (6, 8);
        // a group of RollerRaiseLower (5) has raise and lower buttons.
        private const int LIGHTS = 1, TEMPERATURE = 2, FAN = 4, BLINDS = 8, SCENES = 16, ACTIONS = 32;
        private const int RELAY = 0, DIM = 1, CCT = 2, RAISE_LOWER = 4;
        private const int NO_ROTATION = 0, POSITIVE_ROTATION = 1, INFINITE_ROTATION = 2, ROLLER_RAISE_LOWER = 5, BEAD_CHAIN_POSITIVE = 6, BEAD_CHAIN_UNLIMITED = 8;
        private const int ABSOLUTE = 0, RELATIVE = 1, RAISE_LOWER_SCHEME = 1;

        // Lobby: dimmed and colour temperature groups, a step fan. Office: a relay group, a colour group; its global lights,
        // global blinds and fan start in auto. Studio: raise/lower global controls, a raise/lower light group and blind group,
        // a disabled action, no humidity or CO2 sensor. Lounge: a relative setpoint with an ambient reading.
        private readonly MockBleDevice[] _devices =
        {
            new MockBleDevice(new Panel("D0C0DE000001", "Unitouch Lobby", -52, 3, LIGHTS | TEMPERATURE | FAN | BLINDS | SCENES | ACTIONS)
            {
                Unit = 0, Min = 16, Max = 30, Step = 0.5f, Mode = ABSOLUTE, Ambient = true, FanSteps = 3, FanAuto = true, GlobalBlinds = NO_ROTATION,
                Lights = new[] { new Group(0, "Downlights", DIM, Auto: true), new Group(1, "Cove", CCT, MinCct: 2700, MaxCct: 6500) },
                Blinds = new[] { new Group(0, "Shades", NO_ROTATION, Auto: true) },
                Actions = new[] { new Group(0, "Night mode"), new Group(1, "Away") }
            }),
            new MockBleDevice(new Panel("D0C0DE000002", "Unitouch Office", -64, 6, LIGHTS | TEMPERATURE | FAN | BLINDS | SCENES)
            {
                Unit = 1, Min = -5, Max = 5, Step = 0.5f, Mode = RELATIVE, Ambient = false, FanSteps = 0, FanAuto = true, GlobalBlinds = POSITIVE_ROTATION, InAuto = true,
                Lights = new[] { new Group(0, "Desk", RELAY, Auto: true), new Group(1, "Ceiling", DIM, Color: unchecked((int)0xFF2080FF)) },
                Blinds = new[] { new Group(0, "Venetian", BEAD_CHAIN_POSITIVE, Auto: true), new Group(1, "Blackout", NO_ROTATION) }
            }),
            new MockBleDevice(new Panel("D0C0DE000003", "Unitouch Studio", -77, 3, LIGHTS | TEMPERATURE | FAN | BLINDS | ACTIONS)
            {
                Unit = 0, Min = 18, Max = 26, Step = 1, Mode = ABSOLUTE, Ambient = false, FanSteps = 0, FanAuto = false, GlobalBlinds = INFINITE_ROTATION,
                LightScheme = RAISE_LOWER_SCHEME, BlindScheme = RAISE_LOWER_SCHEME, Sensors = false,
                Lights = new[] { new Group(0, "Track", RAISE_LOWER) },
                Blinds = new[] { new Group(0, "Louvres", BEAD_CHAIN_UNLIMITED, Auto: true), new Group(1, "Skylight", BEAD_CHAIN_POSITIVE), new Group(2, "Roller", ROLLER_RAISE_LOWER) },
                Actions = new[] { new Group(0, "Projector"), new Group(1, "Service", Enabled: false) }
            }),
            new MockBleDevice(new Panel("D0C0DE000004", "Unitouch Lounge", -81, 1, TEMPERATURE)
            {
                Unit = 0, Min = -3, Max = 3, Step = 0.5f, Mode = RELATIVE, Ambient = true
            })
        };

        // Switched off (SetState), the radio finds nothing and its links drop; a panel out of reach (SetInReach, for every
        // radio) doesn't advertise, its links drop and a connect to it fails.
        private static System.Collections.Immutable.ImmutableHashSet<string> _outOfReach = System.Collections.Immutable.ImmutableHashSet<string>.Empty;
        private static event Action ReachChanged;
        private CancellationTokenSource _scan;

        public MockBleAdapter()
        {
            foreach (var device in _devices)
                device.Radio = this;
        }

        public BleAdapterState State { get; private set; } = BleAdapterState.PoweredOn;
        public event EventHandler<BleAdapterState> StateChanged;
        public event EventHandler<BleScanResultEventArgs> DeviceAdvertised;

        // Stand-in only: the radio switched on or off.
        public void SetState(BleAdapterState state)
        {
            State = state;
            ReachChanged?.Invoke();
            StateChanged?.Invoke(this, state);
        }

        // Stand-in only: the panel of that name switched on or off.
        public static void SetInReach(string name, bool inReach)
        {
            _outOfReach = inReach ? _outOfReach.Remove(name) : _outOfReach.Add(name);
            ReachChanged?.Invoke();
        }

        // Each panel advertises once a second until StopScan; all of them offer the V2 config service.
        public void StartScan(Guid[] serviceUuids)
        {
            StopScan();
            if (serviceUuids != null && serviceUuids.Length > 0 && !serviceUuids.Contains(MockBleDevice.ConfigServiceUuid))
                return;
            var scan = _scan = new CancellationTokenSource();
            Task.Run(async () =>
            {
                while (!scan.IsCancellationRequested)
                {
                    foreach (var device in _devices)
                    {
                        if (!scan.IsCancellationRequested && device.InReach)
                            DeviceAdvertised?.Invoke(this, new BleScanResultEventArgs(device, device.Rssi, device.Advertisement));
                    }
                    try { await Task.Delay(1000, scan.Token); } catch (OperationCanceledException) { }
                }
            });
        }

        public void StopScan()
        {
            _scan?.Cancel();
            _scan = null;
        }

        private sealed record Group(int Index, string Name, int Config = 0, bool Auto = false, int MinCct = 0, int MaxCct = 0, int Color = 0, bool Enabled = true);

        // LightScheme, BlindScheme: GlobalControlSchemeEnum. InAuto: the global lights, global blinds and fan start in auto.
        // Sensors: humidity and CO2.
        private sealed record Panel(string Mac, string Name, int Rssi, int Revision, int Capabilities)
        {
            public int Unit, Mode, FanSteps, GlobalBlinds, LightScheme, BlindScheme;
            public float Min, Max, Step;
            public bool Ambient, FanAuto, InAuto, Sensors = true;
            public Group[] Lights = new Group[0], Blinds = new Group[0], Actions = new Group[0];
        }

        private sealed class MockBleDevice : BleDeviceBase
        {
            public static readonly Guid ConfigServiceUuid = Uuid(0x00010000);

            private readonly Panel _panel;
            private readonly Dictionary<Guid, MockCharacteristic> _gatt;
            private readonly byte[] _global = new byte[26], _actions;
            private readonly byte[] _lights, _blinds;

            public MockBleDevice(Panel panel)
            {
                _panel = panel;
                Id = Guid.Parse("00000000-0000-0000-0000-" + panel.Mac);
                var service = ConfigServiceUuid.ToByteArray(true);
                Array.Reverse(service);
                var manufacturer = new List<byte> { 0xFF, 0xFF };
                Field(manufacturer, 0x0C, (uint)panel.Revision);
                Field(manufacturer, 0x14, (uint)panel.Capabilities);
                Advertisement = new List<BleAdvertisementValue>
                {
                    new BleAdvertisementValue(AdvertisingDataType.CompleteList128BitServices, service),
                    new BleAdvertisementValue(AdvertisingDataType.CompleteLocalName, Encoding.UTF8.GetBytes(panel.Name)),
                    new BleAdvertisementValue(AdvertisingDataType.ManufacturerSpecificData, manufacturer.ToArray())
                };

                // Live arrays hold one slot per group index up to the highest index.
                _lights = new byte[8 + 12 * (panel.Lights.Select(g => g.Index + 1).DefaultIfEmpty(0).Max())];
                _blinds = new byte[16 + 16 * (panel.Blinds.Select(g => g.Index + 1).DefaultIfEmpty(0).Max())];
                _actions = new byte[Math.Max(1, panel.Actions.Select(g => g.Index + 1).DefaultIfEmpty(0).Max())];
                SetLive();

                byte[] global = EncodeGlobal(), lights = EncodeList(120, panel.Lights, true), blinds = EncodeList(128, panel.Blinds, false), actions = EncodeList(136, panel.Actions, null);
                _gatt = new Dictionary<Guid, MockCharacteristic>
                {
                    [Uuid(0x00010001)] = new MockCharacteristic(() => Snapshot(global)),
                    [Uuid(0x00010002)] = new MockCharacteristic(() => Snapshot(lights)),
                    [Uuid(0x00010003)] = new MockCharacteristic(() => Snapshot(blinds)),
                    [Uuid(0x00010004)] = new MockCharacteristic(() => Snapshot(actions)),
                    [Uuid(0x00020001)] = new MockCharacteristic(() => Snapshot(_global)),
                    [Uuid(0x00020002)] = new MockCharacteristic(() => Snapshot(_lights)),
                    [Uuid(0x00020003)] = new MockCharacteristic(() => Snapshot(_blinds)),
                    [Uuid(0x00020004)] = new MockCharacteristic(() => Snapshot(_actions)),
                    [Uuid(0x00000004)] = new MockCharacteristic(null, Apply)
                };
            }

            public int Rssi => _panel.Rssi;
            public IList<BleAdvertisementValue> Advertisement { get; }
            public MockBleAdapter Radio;
            public bool InReach => Radio.State == BleAdapterState.PoweredOn && !_outOfReach.Contains(_panel.Name);

            // Only the characteristics of the services asked for are discovered.
            public override Task<BleConnection> ConnectAsync(IEnumerable<BleServiceDefinition> services, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                if (!InReach)
                    throw new TimeoutException($"{_panel.Name} does not answer.");
                var found = services.SelectMany(s => s.Characteristics).Where(c => _gatt.ContainsKey(c.Uuid)).DistinctBy(c => c.Uuid).ToDictionary(c => c.Uuid, c => _gatt[c.Uuid]);
                return Task.FromResult<BleConnection>(new MockConnection(found, Rssi, () => InReach));
            }

            private static Guid Uuid(uint head) => Guid.Parse($"{head:x8}-0000-0000-0000-00137e5a8eef");

            private byte[] Snapshot(byte[] data)
            {
                lock (_global) return (byte[])data.Clone();
            }

            private void SetLive()
            {
                var p = _panel;
                BinaryPrimitives.WriteInt32LittleEndian(_global.AsSpan(0), 0b01);
                _global[4] = 1;
                BinaryPrimitives.WriteInt16LittleEndian(_global.AsSpan(5), 45);
                BinaryPrimitives.WriteInt16LittleEndian(_global.AsSpan(7), 650);
                _global[9] = 1;
                Put(_global, 10, p.Ambient ? 21.5f : float.NaN);
                Put(_global, 14, p.Mode == RELATIVE ? 0 : (p.Min + p.Max) / 2);
                // In auto the commanded slot holds the auto code (NaN; a step fan: 1) and the feedback the value reached.
                Put(_global, 18, p.InAuto ? p.FanSteps > 0 ? 1 : float.NaN : p.FanSteps > 0 ? 3 : 40);
                Put(_global, 22, p.FanSteps > 0 ? 3 : 40);
                Put(_lights, 0, p.InAuto ? float.NaN : 50);
                Put(_lights, 4, 50);
                foreach (var group in p.Lights)
                {
                    // A colour temperature group's level is its temperature in kelvin.
                    float level = group.Config == CCT ? (group.MinCct + group.MaxCct) / 2 : 50;
                    Put(_lights, 8 + 12 * group.Index, level);
                    Put(_lights, 12 + 12 * group.Index, level);
                    BinaryPrimitives.WriteInt32LittleEndian(_lights.AsSpan(16 + 12 * group.Index), group.Color);
                }
                for (int i = 0; i < _blinds.Length; i += 4)
                    Put(_blinds, i, i % 16 < 8 ? 100 : 0);
                if (p.InAuto)
                {
                    Put(_blinds, 0, float.NaN);
                    Put(_blinds, 8, float.NaN);
                }
            }

            // A frame is i16 block, i16 offset, 4-byte value, all little-endian: "put value at offset of live array block".
            private void Apply(byte[] frame)
            {
                if (frame.Length != 8)
                    return;
                int block = BinaryPrimitives.ReadInt16LittleEndian(frame), offset = BinaryPrimitives.ReadInt16LittleEndian(frame.AsSpan(2));
                lock (_global)
                {
                    if (block == 515)
                    {
                        // Action states are one byte each.
                        if (offset >= 0 && offset < _actions.Length)
                            _actions[offset] = (byte)(BinaryPrimitives.ReadInt32LittleEndian(frame.AsSpan(4)) != 0 ? 1 : 0);
                        return;
                    }
                    var data = block == 512 ? _global : block == 513 ? _lights : block == 514 ? _blinds : null;
                    if (data == null || offset < 0 || offset + 4 > data.Length)
                        return;
                    float value = BinaryPrimitives.ReadSingleLittleEndian(frame.AsSpan(4));
                    bool isFan = block == 512 && offset == 18;
                    bool isLevel = block == 513 ? offset == 0 || offset >= 8 && (offset - 8) % 12 == 0 : block == 514 && offset % 16 == 0;
                    bool hasFeedback = isFan || isLevel || block == 514 && offset % 16 == 8;
                    Array.Copy(frame, 4, data, offset, 4);
                    // 101 and 102 are momentary raise and lower: full travel up or down. A blind's level is kept as
                    // the app sends it, 100 closed, so a raised blind is at 0.
                    if (isLevel && (value == 101 || value == 102))
                        Put(data, offset, (value == 101) != (block == 514) ? 100 : 0);
                    // NaN (a step fan: 1) enters auto, keeping the feedback; any other value is reached at once.
                    bool auto = float.IsNaN(value) || isFan && _panel.FanSteps > 0 && value == 1;
                    if (hasFeedback && !auto)
                        Array.Copy(data, offset, data, offset + 4, 4);
                    // The global lights' level goes to each group but the colour temperature ones, as the demo panel does.
                    if (block == 513 && offset == 0 && !auto)
                    {
                        foreach (var group in _panel.Lights.Where(g => (g.Config & CCT) == 0))
                        {
                            Array.Copy(data, 0, data, 8 + 12 * group.Index, 4);
                            Array.Copy(data, 0, data, 12 + 12 * group.Index, 4);
                        }
                    }
                }
            }

            private static void Put(byte[] data, int offset, float value) => BinaryPrimitives.WriteSingleLittleEndian(data.AsSpan(offset), value);

            private byte[] EncodeGlobal()
            {
                var p = _panel;
                var b = new List<byte>();
                Field(b, 0x0D, ZigZag(p.Unit));
                foreach (var (tag, value) in new[] { (0x16u, p.Min), (0x1Eu, p.Max), (0x26u, p.Step), (0x2Eu, p.Step) })
                {
                    Varint(b, tag);
                    b.AddRange(BitConverter.GetBytes(value));
                }
                Field(b, 0x35, ZigZag(p.Mode));
                Flag(b, 0x3F, p.Lights.Length > 0);
                Field(b, 0x45, ZigZag(p.FanSteps));
                Flag(b, 0x4F, p.FanAuto);
                Field(b, 0x55, ZigZag(p.GlobalBlinds));
                Flag(b, 0x5F, p.Sensors);
                Flag(b, 0x67, p.Sensors);
                Flag(b, 0x6F, p.Ambient);
                Field(b, 0xAC, (uint)p.LightScheme);
                Field(b, 0xB4, (uint)p.BlindScheme);
                return b.ToArray();
            }

            // lights: with CCT bounds; blinds: without; actions (lights == null): index, name and enabled only.
            private static byte[] EncodeList(uint tag, Group[] groups, bool? lights)
            {
                var items = new List<byte>();
                foreach (var g in groups)
                {
                    var body = new List<byte>();
                    Field(body, 0x05, ZigZag(g.Index));
                    var name = Encoding.UTF8.GetBytes(g.Name);
                    Field(body, 0x0A, (uint)name.Length + 1);
                    body.AddRange(name);
                    body.Add(0);
                    if (lights != null)
                    {
                        Field(body, 0x15, ZigZag(g.Config));
                        Flag(body, 0x1F, g.Auto);
                    }
                    Flag(body, 0x27, g.Enabled);
                    if (lights == true && g.MaxCct > 0)
                    {
                        Field(body, 0x2C, (uint)g.MinCct);
                        Field(body, 0x34, (uint)g.MaxCct);
                    }
                    Field(items, 0x08, (uint)body.Count);
                    items.AddRange(body);
                }
                var list = new List<byte>();
                Field(list, tag, (uint)items.Count);
                list.AddRange(items);
                return list.ToArray();
            }

            private static uint ZigZag(int value) => (uint)((value << 1) ^ (value >> 31));

            private static void Flag(List<byte> b, uint tag, bool set)
            {
                if (set)
                    Varint(b, tag);
            }

            private static void Field(List<byte> b, uint tag, uint value)
            {
                Varint(b, tag);
                Varint(b, value);
            }

            private static void Varint(List<byte> b, uint value)
            {
                for (; value >= 0x80; value >>= 7)
                    b.Add((byte)(value | 0x80));
                b.Add((byte)value);
            }
        }

        private sealed class MockConnection : BleConnection
        {
            private readonly Dictionary<Guid, MockCharacteristic> _characteristics;
            private readonly int _rssi;
            private readonly Func<bool> _inReach;

            // The link drops once its panel is out of reach.
            public MockConnection(Dictionary<Guid, MockCharacteristic> characteristics, int rssi, Func<bool> inReach)
            {
                _characteristics = characteristics;
                _rssi = rssi;
                _inReach = inReach;
                ReachChanged += Check;
            }

            private void Check()
            {
                if (_inReach())
                    return;
                ReachChanged -= Check;
                OnDisconnected();
            }

            public override BleCharacteristicBase GetCharacteristic(Guid characteristicUuid) =>
                _characteristics.TryGetValue(characteristicUuid, out var characteristic) ? characteristic : throw new BleCharacteristicNotFoundException(characteristicUuid);

            public override Task<int> GetConnectedRSSI() => Task.FromResult(_rssi);

            public override Task DisconnectAsync()
            {
                ReachChanged -= Check;
                return Task.CompletedTask;
            }
        }

        private sealed class MockCharacteristic : BleCharacteristicBase
        {
            private readonly Func<byte[]> _read;
            private readonly Action<byte[]> _write;

            public MockCharacteristic(Func<byte[]> read, Action<byte[]> write = null)
            {
                _read = read;
                _write = write;
            }

            public override Task<byte[]> ReadAsync() => Task.FromResult((_read ?? throw new InvalidOperationException("Not readable."))());

            public override Task WriteAsync(byte[] value)
            {
                (_write ?? throw new InvalidOperationException("Not writable."))(value);
                return Task.CompletedTask;
            }
        }
    }
}
