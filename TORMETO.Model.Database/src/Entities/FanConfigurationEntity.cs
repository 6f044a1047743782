/*
 * Maps fan settings, a step count and a HasAuto flag, tied to a configuration by Guid and keyed by
 * a Guid generated on insert.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;

    public class FanConfigurationEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_fan_configuration_entity_id", Unique = true)]
        public Guid Id { get; set; }

        public Guid DeviceConfigurationId { get; set; }

        /// <summary>
        /// No range check: zero or negative counts are stored unchanged.
        /// </summary>
        public int StepCount { get; set; }

        public bool HasAuto { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// With insert true, Id is replaced by a new Guid.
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
