/*
 * Runs one pass of live-data polling over BLE. It first does an RSSI read with its own one-second
 * timeout, then the global, lights, blinds and actions reads in that order, handing each result to
 * its processor. A read runs only when its request and its processor are both set, cancellation
 * has not been requested, and more than DelayBetweenRepeat has passed since that kind of read last
 * started. The four timestamps are per-instance fields seeded from the constructor. A missing
 * characteristic ends the pass and is reported through ReadFailedCallback; an argument error is
 * only logged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZalviRen.Foundation.BluetoothLE;
using TORMETO.Model.Shared.Logging;
using TORMETO.Model.Ble.Unitouch.Requests.Reads;
using TORMETO.Model.Ble.Unitouch.Responses;
using TORMETO.Shared.Exceptions;
using TORMETO.Shared.Extensions;
using TORMETO.Shared.Tasks;

namespace TORMETO.Model.Ble.Unitouch.Tasks
{
    internal class ReadLiveDataRepeatableTask : BaseRepeatableTask
    {
        private DateTime _lastGlobalLiveDataReadDateTime;
        private DateTime _lastLightsLiveDataReadDateTime;
        private DateTime _lastBlindsLiveDataReadDateTime;
        private DateTime _lastActionsLiveDataReadDateTime;

        private static ILog Log => LogProvider.For<ReadLiveDataRepeatableTask>();

        #region Properties
        public ReadRSSIRequest RSSIReadRequest { get; set; }
        public ReadGlobalLiveDataRequest GlobalReadRequest { get; set; }
        public ReadLightsLiveDataRequest LightsReadRequest { get; set; }
        public ReadBlindsLiveDataRequest BlindsReadRequest { get; set; }
        public ReadActionsLiveDataRequest ActionsReadRequest { get; set; }

        public Action<ReadRSSIResponse> RSSIResponseProcessor { get; set; }
        public Action<ReadGlobalLiveDataResponse> GlobalResponseProcessor { get; set; }
        public Action<ReadLightsLiveDataResponse> LightsResponseProcessor { get; set; }
        public Action<ReadBlindsLiveDataResponse> BlindsResponseProcessor { get; set; }
        public Action<ReadActionsLiveDataResponse> ActionsResponseProcessor { get; set; }

        public Action<Exception> ReadFailedCallback { get; set; }        
        #endregion

        /// <summary>
        /// The ref parameters are only read. Their values are copied into fields, so later updates
        /// in this task do not reach the caller's variables.
        /// </summary>
        public ReadLiveDataRepeatableTask(ref DateTime lastGlobalLiveDataReadDateTime, ref DateTime lastLightsLiveDataReadDateTime,
            ref DateTime lastBlindsLiveDataReadDateTime, ref DateTime lastActionsLiveDataReadDateTime)
            : base(true)
        {
            _lastGlobalLiveDataReadDateTime = lastGlobalLiveDataReadDateTime;
            _lastLightsLiveDataReadDateTime = lastLightsLiveDataReadDateTime;
            _lastBlindsLiveDataReadDateTime = lastBlindsLiveDataReadDateTime;
            _lastActionsLiveDataReadDateTime = lastActionsLiveDataReadDateTime;
        }

        protected override async Task ExecuteRepeatableTaskAsync(CancellationToken cancellationToken)
        {
            if (RSSIReadRequest != null && RSSIResponseProcessor != null && !cancellationToken.IsCancellationRequested)
            {
                // A separate 1000 ms source, not linked to cancellationToken, bounds only the RSSI
                // read. A timeout is swallowed, but other exceptions from this read sit outside
                // the try below and leave the method.
                using (var rssiCts = new CancellationTokenSource(1000))
                {
                    try
                    {
                        RSSIResponseProcessor(await RSSIReadRequest.GetRequestTask(rssiCts.Token));
                    }
                    catch (TaskCanceledException)
                    {
                        // If the RSSI read times out, keep going.  Next read might be fast, app updates faster when connected :)
                    }
                }
            }

            try
            {
                if (GlobalReadRequest != null && GlobalResponseProcessor != null && !cancellationToken.IsCancellationRequested)
                {
                    // For example, with DelayBetweenRepeat at 500 ms, a global read started 300 ms
                    // ago is skipped this pass, and one started 600 ms ago runs again.
                    if (_lastGlobalLiveDataReadDateTime.MillisecondsSinceNow() > DelayBetweenRepeat.TotalMilliseconds)
                    {
                        // The timestamp is set before the await, so a read that fails or is slow
                        // still counts, and the next attempt waits a full interval.
                        _lastGlobalLiveDataReadDateTime = DateTime.Now;
                        GlobalResponseProcessor(await GlobalReadRequest.GetRequestTask(cancellationToken));
                    }
                }

                if (LightsReadRequest != null && LightsResponseProcessor != null && !cancellationToken.IsCancellationRequested)
                {
                    if (_lastLightsLiveDataReadDateTime.MillisecondsSinceNow() > DelayBetweenRepeat.TotalMilliseconds)
                    {
                        _lastLightsLiveDataReadDateTime = DateTime.Now;
                        LightsResponseProcessor(await LightsReadRequest.GetRequestTask(cancellationToken));
                    }
                }

                if (BlindsReadRequest != null && BlindsResponseProcessor != null && !cancellationToken.IsCancellationRequested)
                {
                    if (_lastBlindsLiveDataReadDateTime.MillisecondsSinceNow() > DelayBetweenRepeat.TotalMilliseconds)
                    {
                        _lastBlindsLiveDataReadDateTime = DateTime.Now;
                        BlindsResponseProcessor(await BlindsReadRequest.GetRequestTask(cancellationToken));
                    }
                }

                if (ActionsReadRequest != null && ActionsResponseProcessor != null && !cancellationToken.IsCancellationRequested)
                {
                    if (_lastActionsLiveDataReadDateTime.MillisecondsSinceNow() > DelayBetweenRepeat.TotalMilliseconds)
                    {
                        _lastActionsLiveDataReadDateTime = DateTime.Now;
                        ActionsResponseProcessor(await ActionsReadRequest.GetRequestTask(cancellationToken));
                    }
                }
            }
            catch (BleCharacteristicNotFoundException ebc)
            {
                // This stops the remaining reads of this pass, because the try wraps all four. The
                // caller sees a ReadFailedException rather than the original exception.
                Log.ErrorException(ebc.Message, ebc);

                ReadFailedCallback?.Invoke(new ReadFailedException());
            }
            catch (ArgumentException ea)
            {
                // An ArgumentException is logged wrapped in ReadLiveDataException, and the
                // callback is not invoked. Any other exception leaves the method.
                Log.ErrorException(ea.Message, new ReadLiveDataException(ea));
            }
        }
    }
}
