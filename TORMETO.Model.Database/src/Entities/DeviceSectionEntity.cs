/*
 * Maps one entry in a configuration's section order: a section enum at an integer position, with a
 * Guid key created on insert.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;
    using TORMETO.Shared.Enums;

    public class DeviceSectionEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_device_section_entity_id", Unique = true)]
        public Guid Id { get; set; }

        public Guid DeviceConfigurationId { get; set; }

        /// <summary>
        /// The position is stored as given; duplicates or gaps are not rejected here.
        /// </summary>
        public int Index { get; set; }

        public DeviceSectionEnum Section { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// An insert always assigns a new Guid to Id.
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
