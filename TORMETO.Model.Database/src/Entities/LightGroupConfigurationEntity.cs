/*
 * Maps one light group: position, enabled flag, name, capability enum, a colour temperature range
 * and a HasAuto flag, keyed by a Guid generated on insert.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;
    using TORMETO.Shared.Enums;

    public class LightGroupConfigurationEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_light_group_configuration_entity_id", Unique = true)]
        public Guid Id { get; set; }

        public Guid DeviceConfigurationId { get; set; }

        public int Index { get; set; }

        public bool IsEnabled { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Stored as a single enum column.
        /// </summary>
        public LightConfigurationEnum Capabilities { get; set; }

        /// <summary>
        /// MinCCT and MaxCCT are independent ints; nothing here checks that the minimum is not
        /// above the maximum.
        /// </summary>
        public int MinCCT { get; set; }

        public int MaxCCT { get; set; }

        public bool HasAuto { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// With insert true, Id always becomes a new Guid.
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
