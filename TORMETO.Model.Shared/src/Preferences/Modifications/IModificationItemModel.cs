/*
 * One preference change: a fixed modification type and a settable untyped value.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Preferences.Modifications
{
    public interface IModificationItemModel
    {
        PreferenceModificationEnum ModificationType { get; }
        object Value { get; set; }
    }
}
