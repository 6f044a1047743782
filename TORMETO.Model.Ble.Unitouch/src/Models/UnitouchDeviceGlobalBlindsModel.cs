/*
 * Holds level, rotation and auto-mode state for a blinds section and sends changes to a BLE device
 * through three write requests built on the same connection and UUID provider. Every Set and Apply
 * method follows one pattern: restart the shared stopwatch, send a WriteBlindRequestArgs, repeat
 * once if the echoed field differs, invoke WriteSuccessCallback on a match, turn a missing
 * characteristic into WriteFailedCallback, then record the elapsed time through Tracker. The write
 * methods never update Level, Rotation or the auto properties, so callers keep those in step
 * themselves. Assigning BlindConfiguration is what pushes HasRotation into the requests.
 */
using TORMETO.Model.Ble.Unitouch.Factories;
using TORMETO.Model.Shared.Logging;
using TORMETO.Model.Ble.Unitouch.Requests;
using TORMETO.Model.Ble.Unitouch.Requests.Writes;
using TORMETO.Model.Ble.Unitouch.Requests.Writes.Args;
using TORMETO.Model.Shared.Interfaces.Sections;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Telemetry;
using TORMETO.Shared.Telemetry.Events;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ZalviRen.Foundation.BluetoothLE;

namespace TORMETO.Model.Ble.Unitouch.Models
{
    /// <summary>
    /// Building-wide blinds section; BlindConfiguration decides whether the three write requests
    /// include rotation.
    /// </summary>
    public class UnitouchDeviceGlobalBlindsModel : ObservableObject, IDeviceGlobalBlindsModel
    {
        //*** FIELDS ***

        private readonly Guid _deviceId;
        /// <summary>
        /// Holds the enum default until BlindConfiguration is first assigned, and the constructor
        /// derives the initial HasRotation flags from that default.
        /// </summary>
        private BlindConfigurationEnum _blindConfiguration;
        /// <summary>
        /// Level is kept on the caller's scale; the reversal to the device scale happens only
        /// inside SetLevelAsync.
        /// </summary>
        private int _level;
        private int _rotation;
        private bool _hasAuto;
        /// <summary>
        /// The two stored auto modes are masked by HasAuto in their getters, so these fields can
        /// hold values that are not currently visible.
        /// </summary>
        private AutoModeEnum _levelAuto;
        private AutoModeEnum _rotationAuto;

        /// <summary>
        /// The expression-bodied property calls LogProvider.For on every access rather than keeping
        /// a logger in a field.
        /// </summary>
        private static ILog Log => LogProvider.For<UnitouchDeviceGlobalBlindsModel>();

        
        //*** PROPERTIES ***

        /// <inheritdoc cref="IDeviceBlindModel.BlindConfiguration"/>
        public BlindConfigurationEnum BlindConfiguration
        {
            get => this._blindConfiguration;
            // Internal and without change notification, unlike Level and Rotation, so bindings are
            // not told when the configuration changes.
            internal set
            {
                // The value is stored first, and then all three HasRotation flags come from the
                // same comparison against None, so the requests stay in step with each other.
                this._blindConfiguration = value;
                // Anything other than LevelOnly counts as having rotation.
                WriteBlindAutoRequest.HasRotation = this._blindConfiguration != BlindConfigurationEnum.None;
                WriteBlindLevelRequest.HasRotation = this._blindConfiguration != BlindConfigurationEnum.None;
                WriteBlindRotationRequest.HasRotation = this._blindConfiguration != BlindConfigurationEnum.None;
            }
        }

        /// <inheritdoc cref="IDeviceBlindModel.Level"/>
        public int Level
        {
            get => this._level;
            // Public setter; none of the write methods assigns Level, so it changes only when a
            // caller sets it.
            set => SetProperty(ref this._level, value);
        }
        
        /// <inheritdoc cref="IDeviceBlindModel.Rotation"/>
        public int Rotation
        {
            get => this._rotation;
            // Same rule as Level: SetRotationAsync sends the value but leaves this property
            // untouched.
            set => SetProperty(ref this._rotation, value);
        }
        
        /// <inheritdoc cref="IDeviceBlindModel.HasAuto"/>
        public bool HasAuto
        {
            get => this._hasAuto;
            set
            {
                // Example: HasAuto = true stores Off in both modes; HasAuto = false stores
                // Disabled, which the getters would report anyway.
                this._hasAuto = value;
                // Both auto modes are reset together whenever HasAuto is assigned.
                this.LevelAuto = this.RotationAuto = this._hasAuto ? AutoModeEnum.Off : AutoModeEnum.Disabled;
            }
        }
        
        /// <inheritdoc cref="IDeviceBlindModel.LevelAuto"/>
        public AutoModeEnum LevelAuto
        {
            // Reads Disabled whenever HasAuto is false, regardless of the stored value.
            get => this.HasAuto ? this._levelAuto : AutoModeEnum.Disabled;
            // The setter stores the value even while HasAuto is false, but a later HasAuto = true
            // overwrites it with Off, so a mode set while HasAuto is false is lost.
            set => SetProperty(ref this._levelAuto, value);
        }

        /// <inheritdoc cref="IDeviceBlindModel.RotationAuto"/>
        public AutoModeEnum RotationAuto
        {
            // Masked by HasAuto in the same way as LevelAuto.
            get => this.HasAuto ? this._rotationAuto : AutoModeEnum.Disabled;
            set => SetProperty(ref this._rotationAuto, value);
        }

        /// <inheritdoc cref="IDeviceGlobalBlindsModel.ControlScheme"/>
        public GlobalControlSchemeEnum ControlScheme { get; set; }

        /// <inheritdoc cref="IDeviceGlobalBlindsModel"/>
        public Action WriteSuccessCallback { get; set; }

        /// <inheritdoc cref="IDeviceGlobalBlindsModel"/>
        public Action<Exception> WriteFailedCallback { get; set; }


        //*** WRITE REQUESTS ***

        private WriteGlobalBlindAutoRequest WriteBlindAutoRequest { get; }
        /// <summary>
        /// The request objects are fixed at construction; only their HasRotation flag changes
        /// afterwards, through BlindConfiguration.
        /// </summary>
        private WriteGlobalBlindLevelRequest WriteBlindLevelRequest { get; }
        private WriteGlobalBlindRotationRequest WriteBlindRotationRequest { get; }

        
        //*** MISC ***

        private readonly Stopwatch _stopwatch = new Stopwatch();


        //*** METHODS ***
        
        public UnitouchDeviceGlobalBlindsModel(BleConnection connection, IUuidProvider uuidProvider, Guid deviceId)
        {
            // The device id is used only to tag the telemetry event that each write method
            // records.
            this._deviceId = deviceId;
            // At this point BlindConfiguration still holds the enum default, so HasRotation is set
            // from that until the property is assigned.
            this.WriteBlindAutoRequest = new WriteGlobalBlindAutoRequest(new BleRequestConfig(connection, uuidProvider))
            {
                HasRotation = this.BlindConfiguration != BlindConfigurationEnum.None,
            };
            // Each request receives its own BleRequestConfig, but all of them wrap the same
            // connection and UUID provider.
            this.WriteBlindLevelRequest = new WriteGlobalBlindLevelRequest(new BleRequestConfig(connection, uuidProvider))
            {
                HasRotation = this.BlindConfiguration != BlindConfigurationEnum.None
            };
            this.WriteBlindRotationRequest = new WriteGlobalBlindRotationRequest(new BleRequestConfig(connection, uuidProvider))
            {
                HasRotation = this.BlindConfiguration != BlindConfigurationEnum.None
            };
        }

        /// <inheritdoc cref="IDeviceGlobalBlindsModel.SetLevelAsync"/>
        public async Task SetLevelAsync(int level, CancellationToken cancellationToken)
        {
            // The stopwatch is shared by all seven write methods, so overlapping calls on one
            // instance restart each other's timing.
            this._stopwatch.Restart();
            try
            {
                // The device scale runs opposite to the caller's: level 30 is sent as 70, and the
                // reply is compared against 70.
                int reversedLevel = 100 - level;
                // Only Level is set here; other fields go out with their default values.
                var requestArgs = new WriteBlindRequestArgs()
                {
                    Level = reversedLevel,
                };
                WriteBlindRequestArgs responseArgs = await this.WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);
                // One repeat at most on a mismatched reply; a second mismatch is not reported.
                if (reversedLevel != responseArgs.Level)
                {
                    responseArgs = await this.WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                // The check runs against the last reply, either the first one or the repeat, and
                // it still uses the reversed value, e.g. 70 for a caller level of 30.
                if (reversedLevel == responseArgs.Level)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                // Only a missing characteristic is handled; other exceptions propagate and skip
                // the telemetry event.
                Log.ErrorException(ex.Message, ex);
                // The caught exception is only logged; the callback receives a new
                // WriteFailedException without it.
                this.WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            // Reached after a match, after a second mismatch and after the caught failure, so a
            // repeated write is timed across both attempts.
            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }
        
        /// <inheritdoc cref="IDeviceGlobalBlindsModel.SetRotationAsync"/>
        public async Task SetRotationAsync(int rotation, CancellationToken cancellationToken)
        {
            // Restarting here also resets any timing still running from another write on this
            // instance.
            this._stopwatch.Restart();
            try
            {
                // Rotation is sent unreversed, unlike Level.
                var requestArgs = new WriteBlindRequestArgs()
                {
                    Rotation = rotation
                };
                WriteBlindRequestArgs responseArgs = await this.WriteBlindRotationRequest.GetRequestTask(requestArgs, cancellationToken);
                // Compared without any conversion: rotation 40 is sent as 40 and a reply of 40
                // counts as a match.
                if (rotation != responseArgs.Rotation)
                {
                    responseArgs = await this.WriteBlindRotationRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (rotation == responseArgs.Rotation)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                Log.ErrorException(ex.Message, ex);
                this.WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }

        /// <inheritdoc cref="IDeviceGlobalBlindsModel.SetLevelAutoAsync"/>
        public async Task SetLevelAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            this._stopwatch.Restart();
            try
            {
                // Auto writes share one request for level and rotation; the unset field is sent
                // with its default.
                var requestArgs = new WriteBlindRequestArgs()
                {
                    LevelAuto = auto
                };
                // Goes through the shared auto request, which the rotation-auto and all-auto
                // writes also use.
                WriteBlindRequestArgs responseArgs = await this.WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                // Only the reply's LevelAuto is checked here; its RotationAuto value does not
                // affect the repeat or the success callback.
                if (auto != responseArgs.LevelAuto)
                {
                    responseArgs = await this.WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (auto == responseArgs.LevelAuto)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                Log.ErrorException(ex.Message, ex);
                this.WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }

        /// <inheritdoc cref="IDeviceGlobalBlindsModel.SetRotationAutoAsync"/>
        public async Task SetRotationAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            this._stopwatch.Restart();
            try
            {
                var requestArgs = new WriteBlindRequestArgs()
                {
                    RotationAuto = auto
                };
                // Only RotationAuto in the reply is compared, which mirrors SetLevelAutoAsync.
                WriteBlindRequestArgs responseArgs = await this.WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                if (auto != responseArgs.RotationAuto)
                {
                    responseArgs = await this.WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (auto == responseArgs.RotationAuto)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                Log.ErrorException(ex.Message, ex);
                this.WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }

        /// <inheritdoc cref="IDeviceGlobalBlindsModel.ApplyRaiseAsync"/>
        public async Task ApplyRaiseAsync(CancellationToken cancellationToken)
        {
            // Unlike SetLevelAsync, no reversal is applied; the constant goes out exactly as
            // defined on WriteBlindRequestArgs.
            this._stopwatch.Restart();
            try
            {
                // 101 is sent through the level request without reversal, outside the 0 to 100
                // range that reversed levels produce.
                var requestArgs = new WriteBlindRequestArgs()
                {
                    Level = WriteBlindRequestArgs.RAISE_SINGLE,
                };
                // The raise command travels through the level request, so success means the
                // reply's Level echoes the same constant.
                WriteBlindRequestArgs responseArgs = await this.WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);
                if (WriteBlindRequestArgs.RAISE_SINGLE != responseArgs.Level)
                {
                    responseArgs = await this.WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                // The Level property is not changed by this command, even after a successful echo.
                if (WriteBlindRequestArgs.RAISE_SINGLE == responseArgs.Level)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                Log.ErrorException(ex.Message, ex);
                this.WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }

        /// <inheritdoc cref="IDeviceGlobalBlindsModel.ApplyLowerAsync"/>
        public async Task ApplyLowerAsync(CancellationToken cancellationToken)
        {
            // Shares the stopwatch with every other write on this instance.
            this._stopwatch.Restart();
            try
            {
                // 102 is sent through the level request without reversal, outside the 0 to 100
                // range that reversed levels produce.
                var requestArgs = new WriteBlindRequestArgs()
                {
                    Level = WriteBlindRequestArgs.LOWER_SINGLE,
                };
                // Same path as ApplyRaiseAsync with the lower constant in the Level field.
                WriteBlindRequestArgs responseArgs = await this.WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);
                if (WriteBlindRequestArgs.LOWER_SINGLE != responseArgs.Level)
                {
                    responseArgs = await this.WriteBlindLevelRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                if (WriteBlindRequestArgs.LOWER_SINGLE == responseArgs.Level)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                Log.ErrorException(ex.Message, ex);
                this.WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }

        /// <inheritdoc cref="IDeviceBlindModel.SetAllAutoAsync"/>
        public async Task SetAllAutoAsync(AutoModeEnum auto, CancellationToken cancellationToken)
        {
            // Timing covers the first write and the repeat together when one is needed.
            this._stopwatch.Restart();
            try
            {
                // Both auto fields of the request are set to the same value.
                var requestArgs = new WriteBlindRequestArgs()
                {
                    LevelAuto = auto,
                    RotationAuto = auto
                };
                // A single write carries both auto fields at once instead of two separate auto
                // writes.
                WriteBlindRequestArgs responseArgs = await this.WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                // A mismatch in either auto field causes the single repeat.
                if (auto != responseArgs.LevelAuto || auto != responseArgs.RotationAuto)
                {
                    responseArgs = await this.WriteBlindAutoRequest.GetRequestTask(requestArgs, cancellationToken);
                }

                // Both fields must match in the final reply; if LevelAuto matches but RotationAuto
                // still differs after the repeat, neither callback runs.
                if (auto == responseArgs.LevelAuto && auto == responseArgs.RotationAuto)
                {
                    this.WriteSuccessCallback?.Invoke();
                }
            }
            catch (BleCharacteristicNotFoundException ex)
            {
                Log.ErrorException(ex.Message, ex);
                WriteFailedCallback?.Invoke(new WriteFailedException());
            }

            // Stopped after the try block so every path that does not throw is timed and recorded.
            this._stopwatch.Stop();
            Tracker.TrackEvent(new BleWriteTelemetryEvent(this._deviceId, this._stopwatch.ElapsedMilliseconds));
        }
    }
}
