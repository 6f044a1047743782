/*
 * Maps one custom action row: position, enabled flag and name, tied to a configuration by Guid,
 * with its own Guid key created on insert.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;

    public class CustomActionConfigurationEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_custom_action_configuration_entity_id", Unique = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// No foreign key is declared, so a mismatched value is stored without complaint.
        /// </summary>
        public Guid DeviceConfigurationId { get; set; }

        public int Index { get; set; }

        public bool IsEnabled { get; set; }

        public string Name { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// With insert true, any preset Id is discarded for a new Guid.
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
