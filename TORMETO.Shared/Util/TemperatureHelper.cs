using System;
using TORMETO.Shared.Enums;

namespace TORMETO.Shared.Util
{
    /// <summary>
    /// Unit conversion, rounding to a setpoint step and display of temperatures. A relative value
    /// is a difference (an offset), so it converts without the 32 degree shift and shows its sign.
    /// </summary>
    public static class TemperatureHelper
    {
        public static double ConvertTemperature(double value, TemperatureUnitEnum from, TemperatureUnitEnum to, bool isRelative = false)
        {
            double offset = isRelative ? 0 : 32;
            if (from == to)
            {
                return value;
            }
            return to == TemperatureUnitEnum.Fahrenheit ? value * 9 / 5 + offset : (value - offset) * 5 / 9;
        }

        /// <summary>
        /// Rounds to the nearest multiple of step, halves away from zero: 22.25 with a step of 0.5
        /// gives 22.5. A step of 0 or less leaves the value as it is.
        /// </summary>
        public static double FormatTemperature(double value, double step)
        {
            return step > 0 ? Math.Round(value / step, MidpointRounding.AwayFromZero) * step : value;
        }

        /// <summary>
        /// Rounds to step and shows as many decimals as precision has, e.g. 0.5 gives one decimal
        /// and 1 gives none.
        /// </summary>
        public static string FormatTemperatureAsString(double value, double step, double precision, bool isRelative = false)
        {
            return Format(FormatTemperature(value, step), Decimals(precision), isRelative);
        }

        /// <summary>
        /// Rounds to step, then drops the decimals: the whole-degree part of the displayed value.
        /// </summary>
        public static string TruncateTemperatureAsString(double value, double step, bool isRelative)
        {
            return Format(Math.Truncate(FormatTemperature(value, step)), 0, isRelative);
        }

        public static string TemperatureUnit(TemperatureUnitEnum unit, bool withoutDegreeSign = false)
        {
            return (withoutDegreeSign ? string.Empty : "°") + (unit == TemperatureUnitEnum.Fahrenheit ? "F" : "C");
        }

        private static int Decimals(double precision)
        {
            int decimals = 0;
            while (decimals < 3 && Math.Abs(precision * Math.Pow(10, decimals) - Math.Round(precision * Math.Pow(10, decimals))) > 1e-9)
            {
                decimals++;
            }
            return decimals;
        }

        private static string Format(double value, int decimals, bool isRelative)
        {
            string number = decimals > 0 ? "0." + new string('0', decimals) : "0";
            // Adding 0.0 turns a negative zero into zero, so it shows without a sign.
            return (value + 0.0).ToString(isRelative ? $"+{number};-{number};{number}" : number);
        }
    }
}
