/*
 * Maps a blind configuration row for the sqlite-net ORM, storing the blind layout and the global
 * control scheme as enum columns next to a Guid key.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;
    using TORMETO.Shared.Enums;

    public class BlindConfigurationEntity : IPersistableEntity
    {
        #region public properties

        /// <summary>
        /// The primary key also gets a named unique index.
        /// </summary>
        [PrimaryKey, Indexed(Name = "idx_blind_configuration_entity_id", Unique = true)]
        public Guid Id { get; set; }

        public Guid DeviceConfigurationId { get; set; }

        public BlindConfigurationEnum BlindConfiguration { get; set; }

        public GlobalControlSchemeEnum ControlScheme { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// When insert is true, a fresh Guid replaces whatever Id held; with false the existing key
        /// is kept.
        /// </summary>
        public void OnUpsert(bool insert)
        {
            if (insert)
            {
                Id = Guid.NewGuid();
            }
        }

        #endregion
    }
}
