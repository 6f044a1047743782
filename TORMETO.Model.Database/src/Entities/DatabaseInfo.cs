/*
 * Maps a table holding an integer Version, keyed by an integer Id that SQLite assigns through
 * AutoIncrement.
 */
namespace TORMETO.Model.Database.Entities
{
    using SQLite;

    public class DatabaseInfo : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, AutoIncrement, Indexed("idx_databaseinfo_id", -1)]
        public int Id { get; set; }

        public int Version { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// Nothing to do here, because the database, not this method, assigns the integer Id.
        /// </summary>
        public void OnUpsert(bool insert)
        {
            // intentionally empty
        }

        #endregion
    }
}
