/*
 * Entities implementing this get OnUpsert called with one insert flag.
 */
namespace TORMETO.Model.Database.Entities
{
    public interface IPersistableEntity
    {
        void OnUpsert(bool insert);
    }
}
