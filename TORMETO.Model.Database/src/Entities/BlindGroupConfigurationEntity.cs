/*
 * Maps one blind group row: its position, enabled flag, display name, blind layout enum and
 * HasAuto flag, keyed by a Guid generated on insert.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;
    using TORMETO.Shared.Enums;

    public class BlindGroupConfigurationEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_blind_group_configuration_entity_id", Unique = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// A plain Guid column with no declared foreign key, so this mapping does not check that it
        /// matches an existing configuration row.
        /// </summary>
        public Guid DeviceConfigurationId { get; set; }

        /// <summary>
        /// Stored as given; nothing here enforces ordering, gaps or uniqueness among groups.
        /// </summary>
        public int Index { get; set; }

        public bool IsEnabled { get; set; }

        public string Name { get; set; }

        public BlindConfigurationEnum BlindConfiguration { get; set; }

        public bool HasAuto { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// An insert always overwrites Id with a new Guid, even if the caller had set one.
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
