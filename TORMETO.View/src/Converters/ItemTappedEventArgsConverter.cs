/*
 * Unwraps the tapped item from an ItemTappedEventArgs, so the binding receives the item itself
 * rather than the event arguments.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
    public class ItemTappedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var itemTappedEventArgs = value as ItemTappedEventArgs;

            // Any other input, null included, throws ArgumentException. Past this check, the
            // as-cast result above is non-null.
            if (!(value is ItemTappedEventArgs))
            {
                throw new ArgumentException("Expected TappedEventArgs as value", nameof(value));
            }

            return itemTappedEventArgs.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
