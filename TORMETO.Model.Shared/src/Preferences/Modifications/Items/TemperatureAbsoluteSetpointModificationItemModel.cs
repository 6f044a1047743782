/*
 * An absolute temperature setpoint item with a fixed modification type. FloatValue converts Value
 * with Convert.ToSingle on each read: null gives 0, and strings are parsed using the current
 * culture's number format.
 */
using System;
using TORMETO.Shared;
using TORMETO.Shared.Enums;

namespace TORMETO.Model.Shared.Preferences.Modifications.Items
{
    public class TemperatureAbsoluteSetpointModificationItemModel : ObservableObject, IModificationItemModel
    {
        public PreferenceModificationEnum ModificationType => PreferenceModificationEnum.TemperatureSetpoint;

        public object Value { get; set; }

        public float FloatValue => Convert.ToSingle(Value);
    }
}
