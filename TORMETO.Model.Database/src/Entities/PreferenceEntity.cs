/*
 * Maps a named preference whose modifications are held in a separate table. Only Id and Name
 * become columns here.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using System.Collections.Generic;
    using SQLite;

    public class PreferenceEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_preference_entity_id", Unique = true)]
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Ignore excludes the list from the table. It starts empty rather than null, so items can
        /// be added at once, and each PreferenceModificationEntity links back through its
        /// PreferenceId.
        /// </summary>
        [Ignore]
        public IList<PreferenceModificationEntity> PreferenceModifications { get; set; } = new List<PreferenceModificationEntity>();

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// Id is not generated here, so it must be set before inserting.
        /// </summary>
        public void OnUpsert(bool insert)
        {
            // intentionally empty
        }

        #endregion
    }
}
