/*
 * Returns true for any ValidationEnum other than Valid, such as Empty or Duplicate. Valid and any
 * non-enum input, null included, give false.
 */
using System;
using System.Globalization;
using TORMETO.Shared.Enums;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class ValidationToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool converted;

            if (value is ValidationEnum)
            {
                ValidationEnum validationEnum = (ValidationEnum)value;
                converted = validationEnum != ValidationEnum.Valid;
            }
            else
            {
                converted = false;
            }

            return converted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
