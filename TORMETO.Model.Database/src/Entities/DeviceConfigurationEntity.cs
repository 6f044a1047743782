/*
 * Maps the root device configuration row, of which only Id, Revision and Name become columns. The
 * section order and the temperature, light, fan, blind and custom action parts are in-memory
 * properties marked Ignore. Each child type has its own table and carries this Id in its
 * DeviceConfigurationId column, so loading or saving the full graph needs separate work per table.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using System.Collections.Generic;
    using SQLite;

    public class DeviceConfigurationEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_device_configuration_entity_id", Unique = true)]
        public Guid Id { get; set; }

        public int Revision { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Ignore keeps this list out of the table. It has no initializer, so it is null until
        /// something assigns it.
        /// </summary>
        [Ignore]
        public List<DeviceSectionEntity> DeviceSectionOrderedList { get; set; }

        [Ignore]
        public TemperatureConfigurationEntity TemperatureConfiguration { get; set; }

        [Ignore]
        public LightConfigurationEntity LightConfiguration { get; set; }

        [Ignore]
        public List<LightGroupConfigurationEntity> LightGroupConfigurationList { get; set; }

        [Ignore]
        public FanConfigurationEntity FanConfiguration { get; set; }

        [Ignore]
        public BlindConfigurationEntity BlindConfiguration { get; set; }

        [Ignore]
        public List<BlindGroupConfigurationEntity> BlindGroupConfigurationList { get; set; }

        [Ignore]
        public List<CustomActionConfigurationEntity> CustomActionConfigurationList { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// Unlike most entities here, Id is not generated on insert, so whoever creates the object
        /// must set it.
        /// </summary>
        public void OnUpsert(bool insert)
        {
            // intentionally empty
        }

        #endregion
    }
}
