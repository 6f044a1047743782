/*
 * A fan-speed preference item with a fixed modification type. IntValue converts the loosely typed
 * Value with Convert.ToInt32 on each read; a string such as "3" parses to 3.
 */
using System;
using TORMETO.Shared;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Preferences.Modifications.Items
{
    public class FanSpeedModificationItemModel : ObservableObject, IModificationItemModel
    {
        public PreferenceModificationEnum ModificationType => PreferenceModificationEnum.FanSpeed;

        public object Value { get; set; }
        public int IntValue => Convert.ToInt32(Value);
    }
}
