/*
 * A light-intensity preference item with a fixed modification type. IntValue converts Value with
 * Convert.ToInt32 on each read; values beyond the Int32 range throw OverflowException.
 */
using System;
using TORMETO.Shared;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Preferences.Modifications.Items
{
    public class LightIntensityModificationItemModel : ObservableObject, IModificationItemModel
    {
        public PreferenceModificationEnum ModificationType => PreferenceModificationEnum.LightIntensity;

        public object Value { get; set; }
        public int IntValue => Convert.ToInt32(Value);
    }
}
