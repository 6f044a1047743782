/*
 * Checks the shared library without starting the app: the settings singleton and its JSON file in
 * MyDocuments, temperature conversion, rounding and formatting, the range-notifying collection,
 * the cancellation-source check, and the request and repeatable-task base classes. The settings
 * tests share one process-wide PersistenceManager and one real file, so SharedTests snapshots the
 * file when it is built and restores it in Dispose. The other classes build their own objects and
 * need no cleanup. Text formatting is checked under the invariant culture so that the decimal
 * separator is a point.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TORMETO.Shared;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Extensions;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Tasks;
using TORMETO.Shared.Util;
using Xunit;

namespace TORMETO.Tests
{
    // PersistenceManager is one per process and keeps its file in MyDocuments: the file found
    // there is put back after each test.
    public class SharedTests : IDisposable
    {
        /// <summary>
        /// The same path the tests read and overwrite, so each test works on the file the singleton
        /// loads in Initialize.
        /// </summary>
        private static readonly string SettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "tormeto_settings.json");
        /// <summary>
        /// xUnit builds a new instance for each test, so the snapshot is taken again before every
        /// test; null means no file existed then.
        /// </summary>
        private readonly byte[] _savedSettings = File.Exists(SettingsPath) ? File.ReadAllBytes(SettingsPath) : null;

        /// <summary>
        /// Puts back the file found before the test, or removes the one the test made. It then
        /// calls Initialize so the singleton drops the values the test left in memory.
        /// </summary>
        public void Dispose()
        {
            if (_savedSettings != null)
            {
                File.WriteAllBytes(SettingsPath, _savedSettings);
            }
            else
            {
                File.Delete(SettingsPath);
            }
            // Without this reload, the in-memory values set by the test would carry into the next
            // test even though the file was restored.
            PersistenceManager.Instance.Initialize();
        }

        [Fact]
        public void SettingsAreReloadedFromTheirFile()
        {
            var settings = PersistenceManager.Instance;
            // The test relies on each setter writing the file at once, because the bytes are read
            // on the next line with no explicit save.
            settings.ListFilterMinRssi = -80;
            settings.PreferedTemperatureUnit = TemperatureUnitEnum.Fahrenheit;
            var written = File.ReadAllBytes(SettingsPath);
            // Changes both values again (and so the file) so that only the bytes written back
            // below can bring -80 and Fahrenheit back.
            settings.ListFilterMinRssi = -70;
            settings.PreferedTemperatureUnit = TemperatureUnitEnum.Celsius;

            File.WriteAllBytes(SettingsPath, written);
            // Reloads from the restored bytes; if Initialize kept the in-memory values, the
            // assertions would see -70 and Celsius.
            settings.Initialize();

            Assert.Equal(-80, settings.ListFilterMinRssi);
            Assert.Equal(TemperatureUnitEnum.Fahrenheit, settings.PreferedTemperatureUnit);
        }

        [Fact]
        public void WithoutAFileSettingsAreNeutral()
        {
            File.Delete(SettingsPath);
            PersistenceManager.Instance.Initialize();

            // With no file, the defaults expected are -120 for the minimum RSSI, zero for the
            // device limit and both opt-ins false.
            Assert.Equal(-120, PersistenceManager.Instance.ListFilterMinRssi);
            Assert.Equal(0, PersistenceManager.Instance.ListFilterMaxDevices);
            Assert.False(PersistenceManager.Instance.IsAnalyticsOpted);
            Assert.False(PersistenceManager.Instance.IsTermsAndConditionsOpted);
        }

        [Fact]
        public void SettingRaisesPropertyChangedWithItsName()
        {
            var names = new List<string>();
            // Collects every name raised, so an extra or duplicate event during the one assignment
            // makes the list longer and fails the equality check.
            PropertyChangedEventHandler handler = (s, e) => names.Add(e.PropertyName);
            PersistenceManager.Instance.PropertyChanged += handler;
            PersistenceManager.Instance.PreferedAppColorTheme = AppColorThemeEnum.Dark;
            // Detached before asserting, so the singleton, which outlives the test, holds no
            // handler pointing at this list.
            PersistenceManager.Instance.PropertyChanged -= handler;

            Assert.Equal(new[] { nameof(PersistenceManager.PreferedAppColorTheme) }, names);
        }
    }

    public class TemperatureHelperTests
    {
        [Fact]
        public void ConvertsAbsoluteTemperaturesWithTheOffset()
        {
            // Absolute conversion uses scale and offset: 20 × 9/5 + 32 = 68, and back (68 − 32) ×
            // 5/9 = 20, compared to nine decimal places.
            Assert.Equal(68, TemperatureHelper.ConvertTemperature(20, TemperatureUnitEnum.Celsius, TemperatureUnitEnum.Fahrenheit), 9);
            Assert.Equal(20, TemperatureHelper.ConvertTemperature(68, TemperatureUnitEnum.Fahrenheit, TemperatureUnitEnum.Celsius), 9);
        }

        [Fact]
        public void ConvertsRelativeTemperaturesWithoutTheOffset()
        {
            // With the relative flag only the scale applies: a difference of 2 °C is 2 × 1.8 = 3.6
            // °F, and 0 stays 0.
            Assert.Equal(3.6, TemperatureHelper.ConvertTemperature(2, TemperatureUnitEnum.Celsius, TemperatureUnitEnum.Fahrenheit, true), 9);
            Assert.Equal(0, TemperatureHelper.ConvertTemperature(0, TemperatureUnitEnum.Fahrenheit, TemperatureUnitEnum.Celsius, true), 9);
        }

        [Fact]
        public void RoundsSetpointsToTheStep()
        {
            // 22.25 sits halfway between 22 and 22.5 and is expected to go up to 22.5; 71.6 with
            // step 1 becomes 72.
            Assert.Equal(22.5, TemperatureHelper.FormatTemperature(22.25, 0.5));
            Assert.Equal(72, TemperatureHelper.FormatTemperature(71.6, 1));
        }

        [Fact]
        public void FormatsWithThePrecisionAndTheSignOfOffsets()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // 22.3 rounds to the 0.5 step as 22.5 and prints one decimal; with step and
                // precision 1 it rounds to 22 and prints no decimal.
                Assert.Equal("22.5", TemperatureHelper.FormatTemperatureAsString(22.3, 0.5, 0.5));
                Assert.Equal("22", TemperatureHelper.FormatTemperatureAsString(22.3, 1, 1));
                // With the offset flag a positive value gets a plus sign: 1.4 rounds to 1.5 and
                // prints as +1.5.
                Assert.Equal("+1.5", TemperatureHelper.FormatTemperatureAsString(1.4, 0.5, 0.5, true));
                // Truncation goes toward zero: -1.4 becomes -1, not -1.5 as rounding down would
                // give.
                Assert.Equal("-1", TemperatureHelper.TruncateTemperatureAsString(-1.4, 0.5, true));
                // -0.1 rounds to zero and prints as plain 0, with neither a sign nor a negative
                // zero.
                Assert.Equal("0", TemperatureHelper.FormatTemperatureAsString(-0.1, 0.5, 1, true));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }

    public class SharedBaseTests
    {
        [Fact]
        public void ResetCollectionWithReplacesTheItemsInOneReset()
        {
            var collection = new ObservableRangeCollection<int>(new[] { 1, 2 });
            var actions = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (s, e) => actions.Add(e.Action);

            // Replaces 1 and 2 with the new items and is expected to raise a single Reset, not one
            // Remove and one Add per item.
            collection.ResetCollectionWith(new[] { 3, 4, 5 });

            Assert.Equal(new[] { 3, 4, 5 }, collection);
            Assert.Equal(new[] { NotifyCollectionChangedAction.Reset }, actions);
        }

        [Fact]
        public void AddRangeAddsTheItemsInOneAdd()
        {
            var collection = new ObservableRangeCollection<int>(new[] { 1 });
            var events = new List<NotifyCollectionChangedEventArgs>();
            collection.CollectionChanged += (s, e) => events.Add(e);

            // Appends 2 and 3 with one Add event whose starting index is the old count, 1, and
            // whose NewItems holds both items.
            collection.AddRange(new[] { 2, 3 }, NotifyCollectionChangedAction.Add);

            Assert.Equal(new[] { 1, 2, 3 }, collection);
            Assert.Single(events);
            Assert.Equal(1, events[0].NewStartingIndex);
            Assert.Equal(new[] { 2, 3 }, events[0].NewItems);
        }

        [Fact]
        public void ACancellationTokenSourceCanBeResetOnlyWhenMissingOrCancelled()
        {
            // A live source cannot be reset; a cancelled one and a null reference both can, so the
            // extension must handle a null receiver.
            var source = new CancellationTokenSource();
            Assert.False(source.CanResetCancellationTokenSource());
            source.Cancel();
            Assert.True(source.CanResetCancellationTokenSource());
            Assert.True(((CancellationTokenSource)null).CanResetCancellationTokenSource());
        }

        /// <summary>
        /// Its ExecuteRequest counts calls and never completes the completion source, so only the
        /// token can end the request task.
        /// </summary>
        private class NeverAnsweredRequest : BaseRequest<int>
        {
            public int Executions;

            public NeverAnsweredRequest() : base(null)
            {
            }

            protected override void ExecuteRequest(TaskCompletionSource<int> requestTCS) => Executions++;
        }

        [Fact]
        public async Task ARequestEndsCancelledWhenItsTokenFires()
        {
            var request = new NeverAnsweredRequest();

            // The first token fires after 50 ms, after the request has run once. The second is
            // cancelled from the start and still ends in TaskCanceledException, and the count of 1
            // below shows that the request was not run again for it.
            await Assert.ThrowsAsync<TaskCanceledException>(() => request.GetRequestTask(new CancellationTokenSource(50).Token));
            await Assert.ThrowsAsync<TaskCanceledException>(() => request.GetRequestTask(new CancellationToken(true)));
            Assert.Equal(1, request.Executions);
        }

        /// <summary>
        /// Fails on every run, with a 5 ms pause between runs, so a loop that stopped at its first
        /// exception would stay at one run.
        /// </summary>
        private class FailingRepeatableTask : BaseRepeatableTask
        {
            public int Runs;

            public FailingRepeatableTask() : base(true)
            {
                DelayBetweenRepeat = TimeSpan.FromMilliseconds(5);
            }

            protected override Task ExecuteRepeatableTaskAsync(CancellationToken cancellationToken)
            {
                Runs++;
                throw new InvalidOperationException();
            }
        }

        [Fact]
        public async Task ARepeatableTaskKeepsRunningAfterAFailureUntilStopped()
        {
            var task = new FailingRepeatableTask();
            task.Start();
            // The ten-second deadline keeps a stuck loop from hanging the test; the assertion
            // below then fails instead.
            var deadline = DateTime.Now.AddSeconds(10);
            while (task.Runs < 3 && DateTime.Now < deadline)
            {
                await Task.Delay(10);
            }
            task.Stop();
            // Snapshot taken right after Stop. The 100 ms wait lets a run already under way
            // finish, so at most one more run is allowed.
            int runs = task.Runs;
            await Task.Delay(100);

            Assert.True(runs >= 3);
            Assert.InRange(task.Runs, runs, runs + 1);
        }
    }
}
