/*
 * A relative temperature setpoint item with a fixed modification type. FloatValue converts Value
 * with Convert.ToSingle on each read, so a boxed int -2 comes back as -2.0f and null as 0.
 */
using System;
using TORMETO.Shared;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Preferences.Modifications.Items
{
    public class TemperatureRelativeSetpointModificationItemModel : ObservableObject, IModificationItemModel
    {
        public PreferenceModificationEnum ModificationType => PreferenceModificationEnum.TemperatureSetpointRelative;

        public object Value { get; set; }

        public float FloatValue => Convert.ToSingle(Value);
    }
}
