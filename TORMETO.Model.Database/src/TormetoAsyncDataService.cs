/*
 * Stores device configurations, favorites and preferences in a local SQLite database through one
 * shared instance, and brings the schema up to the current version before use.
 * CheckDatabaseSchemaAsync reads the highest recorded schema version, creating every table when
 * that read fails with SQLiteException, and in every path hands a version to MigrateToLatestAsync.
 * MigrateToLatestAsync replays numbered steps that rebuild or reset tables, and each step appends
 * a DatabaseInfo row. A device configuration is read as a device row plus its section rows, with
 * configuration rows loaded only for the section types present. When the revision changes, all of
 * a device's rows are deleted and the new graph is reinserted in a transaction, while a
 * preference's modification rows are replaced as a whole set on each upsert.
 */
using TORMETO.Model.Database.Entities;
using TORMETO.Model.Shared.Interfaces;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Shared.Enums;
using TORMETO.Shared.Exceptions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TORMETO.Model.Database
{
    /// <summary>
    /// Schema migration plus entity reads and writes for the device configuration database; every
    /// query goes through ConnectionAsync from the base class.
    /// </summary>
    public class TormetoAsyncDataService : BaseAsyncDataService
    {
        /// <summary>
        /// .sqlite Database Stands For TORMETO Device Configuration SQLite
        /// </summary>
        private const string DATABASE_NAME = "tormeto_deviceconfig.sqlite";

        /// <summary>
        /// Version used when no DatabaseInfo row can be read, and the version migration restarts
        /// from after DatabaseInfo is reset; step 1 records it.
        /// </summary>
        public const int INITIAL_VERSION = 1;
        /// <summary>
        /// Current schema version. MigrateToLatestAsync runs steps up to and including this number,
        /// and the last switch case is labelled with this constant, so raising it moves that step's
        /// label too; every number in between needs its own case, or the loop passes it without
        /// doing anything.
        /// </summary>
        public const int VERSION = 12;

        /// <summary>
        /// Creates the single instance lazily on first access; the private constructor leaves this
        /// getter as the only way to obtain one.
        /// </summary>
        public static TormetoAsyncDataService Instance
        {
            get
            {
                // This unlocked check keeps later reads from taking the lock once the instance
                // exists.
                if (_instance == null)
                {
                    lock (_syncLock)
                    {
                        // Checked again under the lock so that two threads which both saw null
                        // still create only one instance.
                        if (_instance == null)
                        {
                            _instance = new TormetoAsyncDataService();
                        }
                    }
                }

                return _instance;
            }
        }

        private static TormetoAsyncDataService _instance;
        /// <summary>
        /// Lock object used only by Instance while the first instance is being created.
        /// </summary>
        private static readonly object _syncLock = new object();

        private TormetoAsyncDataService()
        {
        }

        public override string DatabaseName => DATABASE_NAME;

        /// <summary>
        /// Finds the stored schema version and migrates from it, so the tables match the current
        /// entity mappings before any query below runs.
        /// </summary>
        protected override async Task CheckDatabaseSchemaAsync()
        {
            int currentVersion = INITIAL_VERSION;
            try
            {
                // Every migration step appends a DatabaseInfo row instead of updating one, so the
                // row with the highest Version holds the current version; a missing table makes
                // this read throw SQLiteException.
                var databaseInfo = await ConnectionAsync.Table<DatabaseInfo>().OrderByDescending(d => d.Version).FirstAsync();
                currentVersion = databaseInfo.Version;
            }
            catch (SQLiteException)
            {
                // tables don't exist
                await ConnectionAsync.CreateTableAsync<DeviceSectionEntity>();
                await ConnectionAsync.CreateTableAsync<FavoriteEntity>();
                await ConnectionAsync.CreateTableAsync<BlindGroupConfigurationEntity>();
                await ConnectionAsync.CreateTableAsync<BlindConfigurationEntity>();
                await ConnectionAsync.CreateTableAsync<FanConfigurationEntity>();
                await ConnectionAsync.CreateTableAsync<LightGroupConfigurationEntity>();
                await ConnectionAsync.CreateTableAsync<LightConfigurationEntity>();
                await ConnectionAsync.CreateTableAsync<TemperatureConfigurationEntity>();
                await ConnectionAsync.CreateTableAsync<CustomActionConfigurationEntity>();
                await ConnectionAsync.CreateTableAsync<DeviceConfigurationEntity>();
                await ConnectionAsync.CreateTableAsync<PreferenceModificationEntity>();
                await ConnectionAsync.CreateTableAsync<PreferenceEntity>();
                // DatabaseInfo is created empty here, so currentVersion stays at INITIAL_VERSION
                // and the finally block replays every step from 1 over the new, empty tables.
                await ConnectionAsync.CreateTableAsync<DatabaseInfo>();
            }
            finally
            {
                // Being in finally, this also runs when the read throws something other than
                // SQLiteException, before that exception propagates to the caller.
                await MigrateToLatestAsync(currentVersion);
            }
        }

        /// <summary>
        /// Replays migration steps from the given version through VERSION. Each step rebuilds or
        /// resets tables and then appends a DatabaseInfo row carrying its own case number.
        /// </summary>
        protected override async Task MigrateToLatestAsync(int version)
        {
            // A stored version above VERSION, or a DatabaseInfo table without a Version column,
            // rebuilds DatabaseInfo and restarts from 1; for example, a stored 15 becomes 1 and
            // all twelve steps execute.
            if (version > VERSION || !(await ConnectionAsync.GetTableInfoAsync(nameof(DatabaseInfo))).Any(ti => ti.Name == nameof(DatabaseInfo.Version)))
            {
                await ConnectionAsync.DropTableAsync<DatabaseInfo>();
                await ConnectionAsync.CreateTableAsync<DatabaseInfo>();
                version = INITIAL_VERSION;
            }

            // A stored 12 skips the loop, so once the last step has recorded VERSION, later starts
            // do no migration work.
            if (version < VERSION) // New schema version
            {
                // The bound is inclusive and the loop starts at the stored version itself. With a
                // stored 5, cases 5 through 12 run; the data-copying steps keep their rows when
                // run again.
                for (int i = version; i <= VERSION; i++)
                {
                    // Each case records its own number, not the next one, so after a full run the
                    // newest DatabaseInfo row reads 12.
                    switch (i)
                    {
                        case 1:
                            // Version 1 -> Version 2 - Back up DeviceSection Table and Migrate
                            var v1sectionTableContent = await ConnectionAsync.Table<DeviceSectionEntity>().ToListAsync();
                            // The rows are first copied into objects. Dropping and recreating then
                            // builds the table from the current entity mapping, and reinserting
                            // keeps only the mapped properties of each row.
                            await ConnectionAsync.DropTableAsync<DeviceSectionEntity>();
                            await ConnectionAsync.CreateTableAsync<DeviceSectionEntity>();
                            await ConnectionAsync.InsertAllAsync(v1sectionTableContent);

                            // INITIAL_VERSION equals 1, which matches this case label.
                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = INITIAL_VERSION });
                            break;
                        case 2:
                            // Version 2 -> Version 3 - Back up Favorite Table and Migrate
                            var v2favoriteTableContent = await ConnectionAsync.Table<FavoriteEntity>().ToListAsync();
                            // Step 2 uses the same copy, rebuild and reinsert pattern as step 1,
                            // applied to the favorites table.
                            await ConnectionAsync.DropTableAsync<FavoriteEntity>();
                            await ConnectionAsync.CreateTableAsync<FavoriteEntity>();
                            await ConnectionAsync.InsertAllAsync(v2favoriteTableContent);

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 2 });
                            break;
                        case 3:
                            // Version 3 -> Version 4 - Back up TemperatureConfiguration Table and Migrate
                            var v3temperatureTableContent = await ConnectionAsync.Table<TemperatureConfigurationEntity>().ToListAsync();
                            // Rebuilds the temperature table with its rows kept; step 4 repeats
                            // the same rebuild on the same table.
                            await ConnectionAsync.DropTableAsync<TemperatureConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<TemperatureConfigurationEntity>();
                            await ConnectionAsync.InsertAllAsync(v3temperatureTableContent);

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 3 });
                            break;
                        case 4:
                            // Version 4 -> Version 5 - Back up TemperatureConfiguration Table and Migrate
                            var v4temperatureTableContent = await ConnectionAsync.Table<TemperatureConfigurationEntity>().ToListAsync();
                            await ConnectionAsync.DropTableAsync<TemperatureConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<TemperatureConfigurationEntity>();
                            await ConnectionAsync.InsertAllAsync(v4temperatureTableContent);

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 4 });
                            break;
                        // Nine tables are copied, rebuilt and refilled, while
                        // CustomActionConfiguration, the two preference tables and DatabaseInfo
                        // are left untouched.
                        case 5:
                            // Version 5 -> Version 6 - Back up Tables
                            var v5DeviceSectionTableContent = await ConnectionAsync.Table<DeviceSectionEntity>().ToListAsync();
                            var v5FavoriteTableContent = await ConnectionAsync.Table<FavoriteEntity>().ToListAsync();
                            var v5BlindGroupConfigurationTableContent = await ConnectionAsync.Table<BlindGroupConfigurationEntity>().ToListAsync();
                            var v5BlindConfigurationTableContent = await ConnectionAsync.Table<BlindConfigurationEntity>().ToListAsync();
                            var v5FanConfigurationTableContent = await ConnectionAsync.Table<FanConfigurationEntity>().ToListAsync();
                            var v5LightGroupConfigurationTableContent = await ConnectionAsync.Table<LightGroupConfigurationEntity>().ToListAsync();
                            var v5LightConfigurationTableContent = await ConnectionAsync.Table<LightConfigurationEntity>().ToListAsync();
                            var v5TemperatureConfigurationTableContent = await ConnectionAsync.Table<TemperatureConfigurationEntity>().ToListAsync();
                            var v5DeviceConfigurationTableContent = await ConnectionAsync.Table<DeviceConfigurationEntity>().ToListAsync();

                            // Every copy is read before any drop, so each table's rows are already
                            // in memory when that table is removed.
                            await ConnectionAsync.DropTableAsync<DeviceSectionEntity>();
                            await ConnectionAsync.DropTableAsync<FavoriteEntity>();
                            await ConnectionAsync.DropTableAsync<BlindGroupConfigurationEntity>();
                            await ConnectionAsync.DropTableAsync<BlindConfigurationEntity>();
                            await ConnectionAsync.DropTableAsync<FanConfigurationEntity>();
                            await ConnectionAsync.DropTableAsync<LightGroupConfigurationEntity>();
                            await ConnectionAsync.DropTableAsync<LightConfigurationEntity>();
                            await ConnectionAsync.DropTableAsync<TemperatureConfigurationEntity>();
                            await ConnectionAsync.DropTableAsync<DeviceConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<DeviceSectionEntity>();
                            await ConnectionAsync.CreateTableAsync<FavoriteEntity>();
                            await ConnectionAsync.CreateTableAsync<BlindGroupConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<BlindConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<FanConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<LightGroupConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<LightConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<TemperatureConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<DeviceConfigurationEntity>();
                            await ConnectionAsync.InsertAllAsync(v5DeviceSectionTableContent);
                            await ConnectionAsync.InsertAllAsync(v5FavoriteTableContent);
                            await ConnectionAsync.InsertAllAsync(v5BlindGroupConfigurationTableContent);
                            await ConnectionAsync.InsertAllAsync(v5BlindConfigurationTableContent);
                            await ConnectionAsync.InsertAllAsync(v5FanConfigurationTableContent);
                            await ConnectionAsync.InsertAllAsync(v5LightGroupConfigurationTableContent);
                            await ConnectionAsync.InsertAllAsync(v5LightConfigurationTableContent);
                            await ConnectionAsync.InsertAllAsync(v5TemperatureConfigurationTableContent);
                            await ConnectionAsync.InsertAllAsync(v5DeviceConfigurationTableContent);

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 5 });
                            break;
                        case 6:
                            // Version 6 -> Version 7 - Back up Tables
                            var v6BlindGroupConfigurationTableContent = await ConnectionAsync.Table<BlindGroupConfigurationEntity>().ToListAsync();
                            // Existing blind groups are marked enabled in memory before the
                            // rebuild, so the reinserted rows carry IsEnabled true.
                            foreach (var tiltMotor in v6BlindGroupConfigurationTableContent)
                            {
                                tiltMotor.IsEnabled = true;
                            }
                            // Light groups receive the same IsEnabled treatment before their table
                            // is rebuilt.
                            var v6LightGroupConfigurationTableContent = await ConnectionAsync.Table<LightGroupConfigurationEntity>().ToListAsync();
                            foreach (var lightMotor in v6LightGroupConfigurationTableContent)
                            {
                                lightMotor.IsEnabled = true;
                            }

                            await ConnectionAsync.DropTableAsync<BlindGroupConfigurationEntity>();
                            await ConnectionAsync.DropTableAsync<LightGroupConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<BlindGroupConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<LightGroupConfigurationEntity>();
                            await ConnectionAsync.InsertAllAsync(v6BlindGroupConfigurationTableContent);
                            await ConnectionAsync.InsertAllAsync(v6LightGroupConfigurationTableContent);

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 6 });
                            break;
                        case 7:
                            // Version 7 -> 8 - Add Preference
                            await ConnectionAsync.DropTableAsync<PreferenceModificationEntity>();
                            await ConnectionAsync.DropTableAsync<PreferenceEntity>();
                            await ConnectionAsync.CreateTableAsync<PreferenceModificationEntity>();
                            await ConnectionAsync.CreateTableAsync<PreferenceEntity>();

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 7 });
                            break;
                        case 8:
                            // Version 8 -> 9 - CustomActionConfigurationTable
                            await ConnectionAsync.DropTableAsync<CustomActionConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<CustomActionConfigurationEntity>();

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 8 });
                            break;
                        case 9:
                            // Version 9 -> 10 - TemperatureConfigurationTable, Add Value / Add Enable
                            await ConnectionAsync.DropTableAsync<TemperatureConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<TemperatureConfigurationEntity>();

                            var v9deviceEntityList = await ConnectionAsync.Table<DeviceConfigurationEntity>().ToListAsync();
                            foreach (var deviceConfigurationEntity in v9deviceEntityList)
                            {
                                // Revision 0 differs from any model revision that is not 0, so the
                                // next UpsertDeviceConfigurationAsync for that device deletes and
                                // rewrites all its configurations, temperature included.
                                deviceConfigurationEntity.Revision = 0;
                            }
                            // The rows were read from the table just above, so Revision is the
                            // only value that actually changes.
                            await ConnectionAsync.UpdateAllAsync(v9deviceEntityList);

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 9 });
                            break;
                        case 10:
                            // Version 10 -> 11 - LightGroupConfigurationTable, Add MinCCT / Add MaxCCT
                            var v10LightGroupConfigurationTableContent = await ConnectionAsync.Table<LightGroupConfigurationEntity>().ToListAsync();
                            foreach (var lightMotor in v10LightGroupConfigurationTableContent)
                            {
                                // MinCCT and MaxCCT are set to their type's default on the copies
                                // before the copies are reinserted into the rebuilt table.
                                lightMotor.MinCCT = default;
                                lightMotor.MaxCCT = default;
                            }

                            await ConnectionAsync.DropTableAsync<LightGroupConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<LightGroupConfigurationEntity>();
                            await ConnectionAsync.InsertAllAsync(v10LightGroupConfigurationTableContent);

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 10 });
                            break;
                        case 11:
                            // Version 11 -> 12 - BlindConfigurationTable, Add GlobalControlScheme
                            //                    LightConfigurationTable, Add GlobalControlScheme

                            var v11BlindConfigurationTableContent = await ConnectionAsync.Table<BlindConfigurationEntity>().ToListAsync();
                            foreach (var blindMotor in v11BlindConfigurationTableContent)
                            {
                                // ControlScheme on the blind and light rows is reset to its
                                // default before the two rebuilt tables are refilled.
                                blindMotor.ControlScheme = default;
                            }
                            var v11LightConfigurationTableContent = await ConnectionAsync.Table<LightConfigurationEntity>().ToListAsync();
                            foreach (var lightMotor in v11LightConfigurationTableContent)
                            {
                                lightMotor.ControlScheme = default;
                            }

                            await ConnectionAsync.DropTableAsync<BlindConfigurationEntity>();
                            await ConnectionAsync.DropTableAsync<LightConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<BlindConfigurationEntity>();
                            await ConnectionAsync.CreateTableAsync<LightConfigurationEntity>();
                            await ConnectionAsync.InsertAllAsync(v11BlindConfigurationTableContent);
                            await ConnectionAsync.InsertAllAsync(v11LightConfigurationTableContent);

                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = 11 });
                            break;
                        // This label equals VERSION, currently 12, so it is the last step. It
                        // always records VERSION as the stored version.
                        case TormetoAsyncDataService.VERSION:
                            // Version 12 -> 13 - TemperatureConfigurationTable, Add IsTemperatureRelative
                            // (creating the table adds the column); as in step 9, Revision 0 rewrites each device.
                            await ConnectionAsync.CreateTableAsync<TemperatureConfigurationEntity>();
                            var v12deviceEntityList = await ConnectionAsync.Table<DeviceConfigurationEntity>().ToListAsync();
                            v12deviceEntityList.ForEach(deviceConfigurationEntity => deviceConfigurationEntity.Revision = 0);
                            await ConnectionAsync.UpdateAllAsync(v12deviceEntityList);

                            // VERSION here is the same value the case label matched, so the stored
                            // version ends at 12.
                            await ConnectionAsync.InsertAsync(new DatabaseInfo { Version = VERSION });
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads one preference by Id, attaches its modification rows, then converts the result to
        /// a model through DatabaseEntityFactory.
        /// </summary>
        public async Task<PreferenceModel> GetPreferenceByIdAsync(Guid id)
        {
            var preferenceEntity = await ConnectionAsync.Table<PreferenceEntity>()
                .Where(pe => pe.Id == id)
                .FirstAsync();
            if (preferenceEntity != null)
            {
                // Modifications are linked by PreferenceId and attached before conversion so that
                // the model includes them.
                preferenceEntity.PreferenceModifications = await ConnectionAsync.Table<PreferenceModificationEntity>()
                    .Where(pm => pm.PreferenceId == preferenceEntity.Id)
                    .ToListAsync();
            }
            return DatabaseEntityFactory.CreatePreferenceModel(preferenceEntity);
        }

        /// <summary>
        /// Reads every preference, issues one modification query per preference, and maps each one
        /// to a model; an empty table gives an empty list.
        /// </summary>
        public async Task<List<PreferenceModel>> GetPreferenceListAsync()
        {
            var preferenceEntityList = await ConnectionAsync.Table<PreferenceEntity>().ToListAsync();
            foreach (var preferenceEntity in preferenceEntityList)
            {
                preferenceEntity.PreferenceModifications = await ConnectionAsync.Table<PreferenceModificationEntity>()
                    .Where(pm => pm.PreferenceId == preferenceEntity.Id)
                    .ToListAsync();
            }
            return preferenceEntityList.Select(p => DatabaseEntityFactory.CreatePreferenceModel(p)).ToList();
        }

        /// <summary>
        /// Favorite rows set to FavoriteEnum.None stay in the table but are left out here, because
        /// UpsertFavoriteAsync updates an existing row instead of deleting it.
        /// </summary>
        public async Task<List<FavoriteEntity>> GetFavoriteEntityListAsync()
        {
            return await ConnectionAsync.Table<FavoriteEntity>()
                .Where(fe => fe.Favorite != FavoriteEnum.None)
                .ToListAsync();
        }

        /// <summary>
        /// Loads the full entity graph for a device and converts it; a
        /// NoDeviceConfigurationEntityException from the loader reaches the caller unchanged.
        /// </summary>
        public async Task<IDeviceConfigurationModel> GetDeviceConfigurationModelForDeviceIdAsync(Guid deviceId)
        {
            var deviceConfigurationEntity = await GetDeviceConfigurationEntityForDeviceIdAsync(deviceId);
            return DatabaseEntityFactory.CreateDeviceConfigurationModel(deviceConfigurationEntity);
        }

        /// <summary>
        /// Assembles a device's entity graph: the device row by Id, its sections in Index order,
        /// then configuration rows only for the section types present. A missing configuration row
        /// leaves the matching properties unset instead of failing the whole load.
        /// </summary>
        private async Task<DeviceConfigurationEntity> GetDeviceConfigurationEntityForDeviceIdAsync(Guid deviceId)
        {
            var deviceEntity = await ConnectionAsync.Table<DeviceConfigurationEntity>().FirstOrDefaultAsync(dce => dce.Id == deviceId);
            if (deviceEntity == null)
            {
                // The Id set on the exception tells the caller which device had no row.
                throw new NoDeviceConfigurationEntityException() { Id = deviceId };
            }
            deviceEntity.DeviceSectionOrderedList = (await ConnectionAsync.Table<DeviceSectionEntity>().Where(dce => dce.DeviceConfigurationId == deviceId).OrderBy(dce => dce.Index).ToListAsync());
            if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.Temperature))
            {
                try
                {
                    deviceEntity.TemperatureConfiguration = await GetTemperatureConfigurationEntityForDeviceIdAsync(deviceId);
                }
                catch (MissingConfigurationEntityException)
                {
                    // ignore
                }
            }

            if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.Lights))
            {
                try
                {
                    // The light group list is loaded only after the main light row is found, so a
                    // missing light row leaves both properties unset.
                    deviceEntity.LightConfiguration = await GetLightConfigurationEntityForDeviceIdAsync(deviceId);
                    deviceEntity.LightGroupConfigurationList = await GetLightGroupConfigurationEntitiesForDeviceIdAsync(deviceId);
                }
                catch (MissingConfigurationEntityException)
                {
                    // ignore
                }
            }

            if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.Fan))
            {
                try
                {
                    deviceEntity.FanConfiguration = await GetFanConfigurationEntityForDeviceIdAsync(deviceId);
                }
                catch (MissingConfigurationEntityException)
                {
                    // ignore
                }
            }

            if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.Blinds))
            {
                try
                {
                    // Blinds follow the same pattern as lights: with no blind row, the group list
                    // is not loaded either.
                    deviceEntity.BlindConfiguration = await GetBlindConfigurationEntityForDeviceIdAsync(deviceId);
                    deviceEntity.BlindGroupConfigurationList = await GetBlindGroupConfigurationEntitiesForDeviceIdAsync(deviceId);
                }
                catch (MissingConfigurationEntityException)
                {
                    // ignore
                }
            }

            if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.CustomActions))
            {
                try
                {
                    deviceEntity.CustomActionConfigurationList = await GetCustomActionConfigurationEntitiesForDeviceIdAsync(deviceId);
                }
                catch (MissingConfigurationEntityException)
                {
                    // ignore
                }
            }
            return deviceEntity;
        }

        /// <summary>
        /// Each single-row loader turns an absent row into MissingConfigurationEntityException,
        /// which the device loader catches separately for each section.
        /// </summary>
        private async Task<TemperatureConfigurationEntity> GetTemperatureConfigurationEntityForDeviceIdAsync(Guid deviceId)
        {
            return await ConnectionAsync.Table<TemperatureConfigurationEntity>().FirstOrDefaultAsync(tce => tce.DeviceConfigurationId == deviceId)
                ?? throw new MissingConfigurationEntityException();
        }

        private async Task<LightConfigurationEntity> GetLightConfigurationEntityForDeviceIdAsync(Guid deviceId)
        {
            return await ConnectionAsync.Table<LightConfigurationEntity>().FirstOrDefaultAsync(lce => lce.DeviceConfigurationId == deviceId)
                ?? throw new MissingConfigurationEntityException();
        }

        /// <summary>
        /// Groups come back ordered by Index, the order in which they were saved.
        /// </summary>
        private async Task<List<LightGroupConfigurationEntity>> GetLightGroupConfigurationEntitiesForDeviceIdAsync(Guid deviceId)
        {
            return await ConnectionAsync.Table<LightGroupConfigurationEntity>().Where(lgce => lgce.DeviceConfigurationId == deviceId).OrderBy(lgce => lgce.Index).ToListAsync()
                ?? throw new MissingConfigurationEntityException();
        }

        private async Task<FanConfigurationEntity> GetFanConfigurationEntityForDeviceIdAsync(Guid deviceId)
        {
            return await ConnectionAsync.Table<FanConfigurationEntity>().FirstOrDefaultAsync(fce => fce.DeviceConfigurationId == deviceId)
                ?? throw new MissingConfigurationEntityException();
        }

        private async Task<BlindConfigurationEntity> GetBlindConfigurationEntityForDeviceIdAsync(Guid deviceId)
        {
            return await ConnectionAsync.Table<BlindConfigurationEntity>().FirstOrDefaultAsync(bce => bce.DeviceConfigurationId == deviceId)
                ?? throw new MissingConfigurationEntityException();
        }

        private async Task<List<BlindGroupConfigurationEntity>> GetBlindGroupConfigurationEntitiesForDeviceIdAsync(Guid deviceId)
        {
            return await ConnectionAsync.Table<BlindGroupConfigurationEntity>().Where(bgce => bgce.DeviceConfigurationId == deviceId).OrderBy(bgce => bgce.Index).ToListAsync()
                ?? throw new MissingConfigurationEntityException();
        }

        private async Task<List<CustomActionConfigurationEntity>> GetCustomActionConfigurationEntitiesForDeviceIdAsync(Guid deviceId)
        {
            // Custom actions are kept only as an Index-ordered list, with no single configuration
            // row.
            return await ConnectionAsync.Table<CustomActionConfigurationEntity>().Where(cace => cace.DeviceConfigurationId == deviceId).OrderBy(cace => cace.Index).ToListAsync()
                ?? throw new MissingConfigurationEntityException();
        }

        /// <summary>
        /// Writes a preference and replaces its set of modifications. It inserts the row when no
        /// row has this Id; otherwise it deletes the old modifications and updates the row.
        /// Afterwards it inserts every modification taken from the model.
        /// </summary>
        public async Task UpsertPreferenceAsync(PreferenceModel preference)
        {
            var newPreferenceEntity = DatabaseEntityFactory.CreatePreferenceEntity(preference);

            var oldPreferenceEntity = await ConnectionAsync.Table<PreferenceEntity>()
                .Where(p => p.Id == preference.Id)
                .FirstOrDefaultAsync();
            bool shouldUpdate = (oldPreferenceEntity != null);

            if (!shouldUpdate)
            {
                // Any exception from this insert is treated as the row already existing, and the
                // method switches to the update path.
                try
                {
                    await InsertEntityAsync(newPreferenceEntity);
                }
                catch
                {
                    shouldUpdate = true;
                }
            }

            if (shouldUpdate)
            {
                // Deleting before the inserts below keeps the stored set equal to the model's
                // instead of adding to it; for example, three old and two new modifications leave
                // two.
                await ConnectionAsync.Table<PreferenceModificationEntity>().DeleteAsync(pm => pm.PreferenceId == newPreferenceEntity.Id);
                await UpdateEntityAsync(newPreferenceEntity);
            }

            // Runs on both paths; on the insert path no old modifications are deleted first.
            foreach (var newPreferenceModificationEntity in newPreferenceEntity.PreferenceModifications)
            {
                await InsertEntityAsync(newPreferenceModificationEntity);
            }
        }

        /// <summary>
        /// Sets the favorite state for an access point, either by updating the stored row's
        /// Favorite field or by inserting a new row built from the model.
        /// </summary>
        public async Task UpsertFavoriteAsync(IAccessPointModel accessPoint)
        {
            var favoriteEntity = await ConnectionAsync.Table<FavoriteEntity>()
                .Where(fe => fe.Id == accessPoint.Id)
                .FirstOrDefaultAsync();

            if (favoriteEntity != null)
            {
                // Only Favorite is copied onto the stored row, so its other columns keep their
                // stored values.
                favoriteEntity.Favorite = accessPoint.Favorite;
                await UpdateEntityAsync(favoriteEntity);
            }
            else
            {
                try
                {
                    favoriteEntity = DatabaseEntityFactory.CreateFavoriteEntity(accessPoint);
                    await InsertEntityAsync(favoriteEntity);
                }
                catch (SQLiteException)
                {
                    // If the insert fails with SQLiteException, the method falls back to updating
                    // with the same newly built entity.
                    await UpdateEntityAsync(favoriteEntity);
                }
            }
        }

        /// <summary>
        /// Rewrites a device's stored configuration when there is no device row or when the model's
        /// Revision differs from the stored one. Equal revisions write nothing even if other values
        /// differ; for example, stored 3 with model 3 is a no-op, while model 4 triggers a delete
        /// and reinsert.
        /// </summary>
        public async Task UpsertDeviceConfigurationAsync(Guid deviceId, IDeviceConfigurationModel deviceConfigurationModel)
        {
            bool shouldUpsert = false;
            var entityFromModel = DatabaseEntityFactory.CreateDeviceConfigurationEntity(deviceId, deviceConfigurationModel);
            try
            {
                // The full graph is loaded here, but only its Revision is compared against the
                // model.
                var deviceEntity = await GetDeviceConfigurationEntityForDeviceIdAsync(deviceId);
                if (entityFromModel.Revision != deviceEntity.Revision)
                {
                    // Update Database
                    shouldUpsert = true;
                }
            }
            catch (NoDeviceConfigurationEntityException)
            {
                shouldUpsert = true;
            }
            catch (MissingConfigurationEntityException)
            {
                // A configuration was added since this device was saved
                shouldUpsert = true;
            }
            finally
            {
                // The finally block joins the normal path and the two catch paths. Any other
                // exception leaves shouldUpsert false, so nothing is written before that exception
                // propagates.
                if (shouldUpsert)
                {
                    // The old rows are removed in one transaction and the new graph is written in
                    // another, so afterwards each table holds only the model's rows for this
                    // device.
                    await DeleteConfigurationsForDeviceIdAsync(deviceId);
                    await InsertDeviceConfigurationEntity(entityFromModel);
                }
            }
        }

        /// <summary>
        /// Writes a device entity graph inside one transaction on the synchronous connection, so an
        /// exception from any insert rolls back the whole write.
        /// </summary>
        private async Task InsertDeviceConfigurationEntity(DeviceConfigurationEntity deviceEntity)
        {
            await ConnectionAsync.RunInTransactionAsync((conn) =>
            {
                InsertEntity(deviceEntity, conn);

                // The sections are written first, and they decide which configuration groups
                // follow, mirroring the checks the loader uses when reading.
                foreach (var deviceSectionEntity in deviceEntity.DeviceSectionOrderedList)
                {
                    InsertEntity(deviceSectionEntity, conn);
                }

                if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.Temperature))
                {
                    InsertEntity(deviceEntity.TemperatureConfiguration, conn);
                }

                if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.Lights))
                {
                    InsertEntity(deviceEntity.LightConfiguration, conn);
                    // Group rows are written only alongside a Lights section, so a device without
                    // one stores no light groups.
                    foreach (var lightGroupConfigurationEntity in deviceEntity.LightGroupConfigurationList)
                    {
                        InsertEntity(lightGroupConfigurationEntity, conn);
                    }
                }

                if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.Fan))
                {
                    InsertEntity(deviceEntity.FanConfiguration, conn);
                }

                if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.Blinds))
                {
                    InsertEntity(deviceEntity.BlindConfiguration, conn);
                    foreach (var blindGroupConfigurationEntity in deviceEntity.BlindGroupConfigurationList)
                    {
                        InsertEntity(blindGroupConfigurationEntity, conn);
                    }
                }

                if (deviceEntity.DeviceSectionOrderedList.Any(d => d.Section == DeviceSectionEnum.CustomActions))
                {
                    foreach (var customActionConfigurationEntity in deviceEntity.CustomActionConfigurationList)
                    {
                        InsertEntity(customActionConfigurationEntity, conn);
                    }
                }
            });
        }

        /// <summary>
        /// Deletes the preference row and then its modifications as two separate statements,
        /// outside any transaction.
        /// </summary>
        public async Task DeletePreferenceAsync(Guid preferenceId)
        {
            await ConnectionAsync.Table<PreferenceEntity>().DeleteAsync(p => p.Id == preferenceId);
            await ConnectionAsync.Table<PreferenceModificationEntity>().DeleteAsync(p => p.PreferenceId == preferenceId);
        }

        /// <summary>
        /// Removes every row tied to a device across all configuration tables in one transaction;
        /// UpsertDeviceConfigurationAsync runs this before it reinserts.
        /// </summary>
        private async Task DeleteConfigurationsForDeviceIdAsync(Guid deviceId)
        {
            await ConnectionAsync.RunInTransactionAsync((conn) =>
            {
                //Note: All of this is to make sure that there are no unused Configurations

                try
                {
                    // The device row is deleted by primary key, which is the same device Id the
                    // loader queries. A NotSupportedException here also skips the section deletes
                    // in this block.
                    conn.Delete<DeviceConfigurationEntity>(deviceId);
                    // ToList collects the matches before any row is deleted, so the query is not
                    // read while rows are being removed.
                    foreach (var deviceSectionEntity in conn.Table<DeviceSectionEntity>().Where(dce => dce.DeviceConfigurationId == deviceId).ToList())
                    {
                        conn.Delete<DeviceSectionEntity>(deviceSectionEntity.Id);
                    }
                }
                catch (NotSupportedException)
                {
                    //No-Op
                }

                // Each table has its own try block, so a NotSupportedException in one still lets
                // the later tables be cleared.
                try
                {
                    // Single-row tables are found with FirstOrDefault and deleted by their own Id;
                    // when nothing matches, nothing is deleted.
                    var temperatureEntity = conn.Table<TemperatureConfigurationEntity>().FirstOrDefault(tce => tce.DeviceConfigurationId == deviceId);
                    if (temperatureEntity != null)
                    {
                        conn.Delete<TemperatureConfigurationEntity>(temperatureEntity.Id);
                    }
                }
                catch (NotSupportedException)
                {
                    //No-Op
                }

                try
                {
                    var lightEntity = conn.Table<LightConfigurationEntity>().FirstOrDefault(lce => lce.DeviceConfigurationId == deviceId);
                    if (lightEntity != null)
                    {
                        conn.Delete<LightConfigurationEntity>(lightEntity.Id);
                    }
                }
                catch (NotSupportedException)
                {
                    //No-Op
                }

                try
                {
                    // A device can have many group rows, so every match is deleted.
                    foreach (var lightGroupConfigurationEntity in conn.Table<LightGroupConfigurationEntity>().Where(lgce => lgce.DeviceConfigurationId == deviceId).ToList())
                    {
                        conn.Delete<LightGroupConfigurationEntity>(lightGroupConfigurationEntity.Id);
                    }
                }
                catch (NotSupportedException)
                {
                    //No-Op
                }

                try
                {
                    var fanEntity = conn.Table<FanConfigurationEntity>().FirstOrDefault(fce => fce.DeviceConfigurationId == deviceId);
                    if (fanEntity != null)
                    {
                        conn.Delete<FanConfigurationEntity>(fanEntity.Id);
                    }
                }
                catch (NotSupportedException)
                {
                    //No-Op
                }

                try
                {
                    var blindEntity = conn.Table<BlindConfigurationEntity>().FirstOrDefault(bce => bce.DeviceConfigurationId == deviceId);
                    if (blindEntity != null)
                    {
                        conn.Delete<BlindConfigurationEntity>(blindEntity.Id);
                    }
                }
                catch (NotSupportedException)
                {
                    //No-Op
                }

                try
                {
                    foreach (var blindGroupConfigurationEntity in conn.Table<BlindGroupConfigurationEntity>().Where(bgce => bgce.DeviceConfigurationId == deviceId).ToList())
                    {
                        conn.Delete<BlindGroupConfigurationEntity>(blindGroupConfigurationEntity.Id);
                    }
                }
                catch (NotSupportedException)
                {
                    //No-Op
                }

                try
                {
                    // Custom action rows are cleared the same way as group rows, one delete per
                    // matching Id.
                    foreach (var customActionConfigurationEntity in conn.Table<CustomActionConfigurationEntity>().Where(cace => cace.DeviceConfigurationId == deviceId).ToList())
                    {
                        conn.Delete<CustomActionConfigurationEntity>(customActionConfigurationEntity.Id);
                    }
                }
                catch (NotSupportedException)
                {
                    //No-Op
                }
            });
        }
    }
}
