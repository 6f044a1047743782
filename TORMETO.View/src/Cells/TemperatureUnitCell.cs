using TORMETO.Shared.Enums;

namespace TORMETO.View.Cells
{
    /// <summary>
    /// The list shows the unit's enum name, bound through TemperatureUnit.
    /// </summary>
    public class TemperatureUnitCell : SelectableCell<TemperatureUnitEnum>
    {
        public TemperatureUnitCell(TemperatureUnitEnum temperatureUnit, bool isSelected) : base(temperatureUnit, temperatureUnit.ToString(), isSelected)
        {
        }

        public TemperatureUnitEnum TemperatureUnit => Value;
    }
}
