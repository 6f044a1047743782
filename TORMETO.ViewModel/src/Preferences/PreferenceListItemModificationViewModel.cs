/*
 * One preference modification: its type, a string form used in telemetry pairs, and an untyped
 * value.
 */
using TORMETO.Shared.Enums;

namespace TORMETO.ViewModel.Preferences
{
    public class PreferenceListItemModificationViewModel
    {
        public PreferenceModificationEnum ModificationType { get; set; }
        public string StringValue { get; set; }
        public object Value { get; set; }
    }
}
