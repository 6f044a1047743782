using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    /// <summary>
    /// Key to value converter. Passing in a list of KeyValuePair as converter variable and a string as key will return the given string value
    /// </summary>
    public class KeyToValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = string.Empty;
            // Throws on a null value before the parameter is checked.
            var key = value.ToString();
            var keyValuePairs = parameter as List<KeyValuePair<string, string>>;

            if (keyValuePairs != null)
            {
                // convert list of KeyValuePair to IDictionary
                var dict = keyValuePairs.ToDictionary(pair => pair.Key, pair => pair.Value);

                if (dict.ContainsKey(key))
                {
                    returnValue = dict[key];
                }
            }

            // An unknown key, or a parameter that is not this exact list type, gives an empty
            // string.
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
