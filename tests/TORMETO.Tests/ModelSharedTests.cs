/*
 * Checks shared model helpers that need no device: byte order parsing of advertised and
 * characteristic data, matching a service UUID in advertised bytes, preference modification items
 * and their stored type, change notification and updates on out-of-range access points, and
 * routing of library log calls into Serilog. Each test builds its own objects. Only the logging
 * test changes global state, the Serilog logger, and it puts the old one back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using TORMETO.Model.Shared;
using TORMETO.Model.Shared.Extensions;
using TORMETO.Model.Shared.Logging;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using Xunit;

namespace TORMETO.Tests
{
    public class ModelSharedTests
    {
        [Fact]
        public void ParsesIntegersInBothByteOrders()
        {
            // From offset 1 the bytes are 0x01, 0x02: little-endian reads 0x0201 = 513, big-endian
            // 0x0102 = 258. As an int the four bytes 01 02 00 00 give 513 again. The bool call
            // with no offset must read true.
            var data = new byte[] { 0xFF, 0x01, 0x02, 0x00, 0x00 };

            Assert.Equal(513, data.ParseLittleEndianDataToShort(1));
            Assert.Equal(258, data.ParseBigEndianDataToShort(1));
            Assert.Equal(513, data.ParseLittleEndianDataToInt(1));
            Assert.True(data.ParseLittleEndianDataToBool());
        }

        [Fact]
        public void ParsesLittleEndianFloats()
        {
            // Holds where BitConverter writes little-endian bytes, as the parser expects.
            Assert.Equal(23.5f, BitConverter.GetBytes(23.5f).ParseLittleEndianDataToSingle());
        }

        [Fact]
        public void ParsingPastTheEndThrowsArgumentException()
        {
            // Three bytes cannot hold a four-byte int; ThrowsAny accepts ArgumentException or any
            // subclass of it.
            Assert.ThrowsAny<ArgumentException>(() => new byte[] { 1, 2, 3 }.ParseLittleEndianDataToInt());
        }

        [Fact]
        public void RecognisesALittleEndianServiceUuid()
        {
            var uuid = Guid.Parse("00000004-0000-0000-0000-00137e5a8eef");
            // The advertised array holds the UUID least significant byte first, so it matches only
            // in that order and the same bytes reversed must not match.
            var advertised = new byte[] { 0xEF, 0x8E, 0x5A, 0x7E, 0x13, 0x00, 0, 0, 0, 0, 0, 0, 0x04, 0, 0, 0 };

            Assert.True(advertised.ByteArrayIsGuid(uuid));
            Assert.False(advertised.Reverse().ToArray().ByteArrayIsGuid(uuid));
        }

        // The database stores ModificationType and maps it back to the item classes, so each item
        // must report the member the database switches on.
        [Fact]
        public void ModificationItemsReportTheirType()
        {
            Assert.Equal(PreferenceModificationEnum.LightIntensity, new LightIntensityModificationItemModel().ModificationType);
            Assert.Equal(PreferenceModificationEnum.TemperatureSetpoint, new TemperatureAbsoluteSetpointModificationItemModel().ModificationType);
            Assert.Equal(PreferenceModificationEnum.TemperatureSetpointRelative, new TemperatureRelativeSetpointModificationItemModel().ModificationType);
            Assert.Equal(PreferenceModificationEnum.FanSpeed, new FanSpeedModificationItemModel().ModificationType);
            Assert.Equal(PreferenceModificationEnum.BlindLevel, new BlindLevelModificationItemModel().ModificationType);
            Assert.Equal(PreferenceModificationEnum.BlindRotation, new BlindRotationModificationItemModel().ModificationType);
        }

        [Fact]
        public void ModificationItemsConvertTheirValue()
        {
            // 2.5 gives 2, so a half is not rounded up; an unset Value gives 0.
            Assert.Equal(2, new BlindLevelModificationItemModel { Value = 2.5 }.IntValue);
            Assert.Equal(0, new FanSpeedModificationItemModel().IntValue);
            Assert.Equal(-1.5f, new TemperatureRelativeSetpointModificationItemModel { Value = -1.5 }.FloatValue);
        }

        [Fact]
        public void AModificationKeepsItsItemsInOrder()
        {
            var level = new BlindLevelModificationItemModel { Value = 40 };
            var rotation = new BlindRotationModificationItemModel { Value = 45 };

            var modification = new BlindsModificationModel(new IModificationItemModel[] { level, rotation });

            Assert.Equal(new IModificationItemModel[] { level, rotation }, modification.Items);
        }

        /// <summary>
        /// Setting the same favorite a second time must raise no second PropertyChanged.
        /// </summary>
        [Fact]
        public void FavoriteNotifiesOnlyWhenItChanges()
        {
            var accessPoint = new OutOfRangeAccessPointModel();
            var names = new List<string>();
            accessPoint.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            accessPoint.Favorite = FavoriteEnum.Favorite;
            accessPoint.Favorite = FavoriteEnum.Favorite;

            Assert.Equal(new[] { nameof(OutOfRangeAccessPointModel.Favorite) }, names);
        }

        [Fact]
        public void UpdatingAnOutOfRangeAccessPointKeepsItsRssiAndFavorite()
        {
            var accessPoint = new OutOfRangeAccessPointModel { Favorite = FavoriteEnum.Favorite };
            var update = new OutOfRangeAccessPointModel { Id = Guid.NewGuid(), Name = "Hall", ConfigurationRevision = 3, RSSI = -50 };

            // Id, name and configuration revision are copied from the update, but its RSSI of -50
            // is not: an out-of-range entry keeps the fixed out-of-range RSSI and its own
            // favorite.
            accessPoint.UpdateAccessPoint(update);

            Assert.Equal(update.Id, accessPoint.Id);
            Assert.Equal("Hall", accessPoint.Name);
            Assert.Equal(3, accessPoint.ConfigurationRevision);
            Assert.Equal(OutOfRangeAccessPointModel.OUT_OF_RANGE_RSSI, accessPoint.RSSI);
            Assert.Equal(FavoriteEnum.Favorite, accessPoint.Favorite);
        }

        /// <summary>
        /// Keeps every event it receives so the test can inspect what reached Serilog.
        /// </summary>
        private class Sink : ILogEventSink
        {
            public readonly List<LogEvent> Events = new List<LogEvent>();

            public void Emit(LogEvent logEvent) => Events.Add(logEvent);
        }

        [Fact]
        public void LoggedErrorsGoToSerilogWithTheirSource()
        {
            var sink = new Sink();
            // Log.Logger is process-wide, so the previous logger is saved and restored in finally
            // even if an assertion fails.
            var logger = Log.Logger;
            // Verbose as the minimum level, so no level filter can hide the error event.
            Log.Logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(sink).CreateLogger();
            try
            {
                var exception = new InvalidOperationException("boom");
                LogProvider.For<ModelSharedTests>().ErrorException("write failed", exception);

                // Picked by its exception instead of taking the only event, as other log calls may
                // reach the sink too.
                var logEvent = sink.Events.Single(e => e.Exception == exception);
                Assert.Equal(LogEventLevel.Error, logEvent.Level);
                Assert.Equal("write failed", logEvent.RenderMessage());
                // SourceContext is a string property, and Serilog renders a string property with
                // quotes, hence the escaped quotes around the class's full name.
                Assert.Equal($"\"{typeof(ModelSharedTests).FullName}\"", logEvent.Properties["SourceContext"].ToString());
            }
            finally
            {
                Log.Logger = logger;
            }
        }
    }
}
