/*
 * Maps a 0 to 100 intensity to a yellow tint by interpolating each channel between a pale value
 * just above 0 and a saturated value at 100.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TORMETO.View.Converters
{
	public class GlobalLightsIntensityConverter : IValueConverter
	{
		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The direct unboxing throws for null or any non-double value, such as a boxed int.
			var percent = (double)value / 100;

			int minR = 252;
			int minG = 222;
			int minB = 31;

			return Color.FromRgb(
				ProcessMixMax(minR, 255, percent),
				ProcessMixMax(minG, 240, percent),
				ProcessMixMax(minB, 145, percent));
		}

		/// <summary>
		/// Goes from max at percent 0 to min at percent 1; green at 50 gives 240 - (int)(18 * 0.5)
		/// = 231. Non-positive percent returns 255 and percent above 1 returns 0.
		/// </summary>
		int ProcessMixMax(int min, int max, double percent)
		{
			var delta = max - min;

			if (percent > 1)
			{
				return 0;
			}

			if (percent <= 0)
			{
				return 255;
			}

			return max - (int)(delta * percent);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
