/*
 * Maps one change belonging to a preference: a modification kind enum plus its value as text, with
 * a Guid key made on insert.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;
    using TORMETO.Shared.Enums;

    public class PreferenceModificationEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_preference_modification_entity_id", Unique = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Links to a preference by Guid only; no foreign key is declared.
        /// </summary>
        public Guid PreferenceId { get; set; }

        /// <summary>
        /// Kept as a string whatever the kind, so any typed parsing happens outside this class.
        /// </summary>
        public string Value { get; set; }

        public PreferenceModificationEnum PreferenceModification { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// An insert always assigns a fresh Guid to Id.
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
