/*
 * A blind-rotation preference item with a fixed modification type. IntValue converts Value with
 * Convert.ToInt32 on each read, so a double 2.5 rounds to even, giving 2, and 3.5 gives 4.
 */
using System;
using TORMETO.Shared;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Preferences.Modifications.Items
{
    public class BlindRotationModificationItemModel : ObservableObject, IModificationItemModel
    {
        public PreferenceModificationEnum ModificationType => PreferenceModificationEnum.BlindRotation;

        public object Value { get; set; }
        public int IntValue => Convert.ToInt32(Value);
    }
}
