/*
 * A blind-level preference item with a fixed modification type and a loosely typed Value. IntValue
 * converts Value with Convert.ToInt32 on each read: null gives 0, and a non-numeric string throws
 * FormatException.
 */
using System;
using TORMETO.Shared;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Preferences.Modifications.Items
{
    public class BlindLevelModificationItemModel : ObservableObject, IModificationItemModel
    {
        public PreferenceModificationEnum ModificationType => PreferenceModificationEnum.BlindLevel;

        public object Value { get; set; }
        public int IntValue => Convert.ToInt32(Value);
    }
}
