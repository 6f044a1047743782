/*
 * Maps a saved favorite: a name, an integer configuration revision, a favorite kind and the device
 * section it relates to, all as plain columns.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;
    using TORMETO.Shared.Enums;

    public class FavoriteEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_favorite_entity_id", Unique = true)]
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A plain integer; nothing in this class compares it with
        /// DeviceConfigurationEntity.Revision.
        /// </summary>
        public int ConfigurationRevision { get; set; }

        public FavoriteEnum Favorite { get; set; }

        public DeviceSectionEnum DeviceSection { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// Id is not generated on insert, so the caller must supply it.
        /// </summary>
        public void OnUpsert(bool insert)
        {
            // intentionally empty
        }

        #endregion
    }
}
