using System;
using System.IO;
using System.Threading.Tasks;
using TORMETO.Model.Database.Entities;
using SQLite;

namespace TORMETO.Model.Database
{
    /// <summary>
    /// Defines a common set of methods for asynchronous data services.
    /// </summary>
    public abstract class BaseAsyncDataService
    {
        /// <summary>
        /// Abstract property used to define the name of the database that all the data services share.
        /// </summary>
        public abstract string DatabaseName { get; }

        /// <summary>
        /// Verifies the database layout and updates it if necessary.
        /// </summary>
        /// <returns>The task to await.</returns>
        protected abstract Task CheckDatabaseSchemaAsync();

        /// <summary>
        /// Performs all required updates from the given schema version to the latest version.
        /// </summary>
        /// <param name="version">The current schema version.</param>
        /// <returns>The task to await.</returns>
        protected abstract Task MigrateToLatestAsync(int version);

        /// <summary>
        /// Gets the <see cref="SQLiteAsyncConnection"/> object for data access.
        /// </summary>
        /// <value>
        /// The <see cref="SQLiteAsyncConnection"/> object.
        /// </value>
        public SQLiteAsyncConnection ConnectionAsync { get; private set; }

        /// <summary>
        /// Initializes the database service by opening a connection to the database.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public async Task InitializeAsync()
        {
            // The database file lives in the per-app documents folder, so every service returning
            // the same DatabaseName shares one file. The connection must exist before the schema
            // check runs, since derived checks use it.
            ConnectionAsync = new SQLiteAsyncConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), DatabaseName));
            // Callers must await this before any other call; until then ConnectionAsync is null
            // and the entity methods below throw.
            await CheckDatabaseSchemaAsync();
        }

        /// <summary>
        /// Inserts an entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="connection">The connection to use.</param>
        public int InsertEntity(IPersistableEntity entity, SQLiteConnection connection)
        {
            // OnUpsert runs before the write so any fields it sets are what gets stored; true
            // marks an insert, false an update.
            entity.OnUpsert(true);
            return connection.Insert(entity);
        }

        /// <summary>
        /// Updates an entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="connection">The connection to use.</param>
        public int UpdateEntity(IPersistableEntity entity, SQLiteConnection connection)
        {
            entity.OnUpsert(false);
            return connection.Update(entity);
        }

        /// <summary>
        /// Inserts an entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public Task<int> InsertEntityAsync(IPersistableEntity entity)
        {
            // The entity is changed here synchronously, before the returned task writes it, so
            // later edits by the caller can still reach the row.
            entity.OnUpsert(true);
            return ConnectionAsync.InsertAsync(entity);
        }

        /// <summary>
        /// Updates an entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public Task<int> UpdateEntityAsync(IPersistableEntity entity)
        {
            // Returns the task without awaiting it; a write failure only surfaces when the caller
            // awaits.
            entity.OnUpsert(false);
            return ConnectionAsync.UpdateAsync(entity);
        }
    }
}
