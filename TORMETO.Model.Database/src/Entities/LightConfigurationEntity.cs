/*
 * Maps global light settings for a configuration: whether global controls are shown and which
 * control scheme applies, with a Guid key made on insert.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;
    using TORMETO.Shared.Enums;

    public class LightConfigurationEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_light_configuration_entity_id", Unique = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// No foreign key constraint is declared for this Guid.
        /// </summary>
        public Guid DeviceConfigurationId { get; set; }

        public bool ShouldDisplayGlobalLightControls { get; set; }

        public GlobalControlSchemeEnum ControlScheme { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// An insert replaces Id with a new Guid; an update leaves it unchanged.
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
