/*
 * Lets the user edit a Xamarin.Forms color as three text entries, each holding an integer channel
 * from 0 to 255. Setting the bindable Color writes its scaled channels into the entries while
 * their TextChanged handlers are detached, so ColorChangedCommand does not fire. Typing in an
 * entry clamps the value, writes the normalized text back and executes ColorChangedCommand with a
 * color built from all three cached channels. The _red, _green and _blue fields are the state both
 * paths share. On Android with the dark theme preferred, the constructor takes the entry text
 * color from the app's DarkTheme resource dictionary.
 */
using System;
using System.Windows.Input;
using TORMETO.Shared.Persistence;
using TORMETO.Shared.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TORMETO.View.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomRGBPicker : ContentView
	{
		#region Constants

		public const int RGB_MIN = 0;
		public const string RGB_MIN_TEXT = "0";
		public const int RGB_MAX = 255;
		public const string RGB_MAX_TEXT = "255";
		const string DARK_THEME_KEY = "DarkTheme";
		const string TEXT_PRIMARY_TINT_KEY = "TextPrimaryTint";

		#endregion

		#region Properties

		/// <summary>
		/// Cached channel values, kept between 0 and 255, so each entry handler can rebuild the
		/// full color after only its own channel changes.
		/// </summary>
		private int _red;
		private int _green;
		private int _blue;

		public static readonly BindableProperty ColorProperty = BindableProperty.Create(
			propertyName: nameof(Color),
			returnType: typeof(Color),
			declaringType: typeof(CustomRGBPicker),
			defaultValue: Color.Default,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: ColorPropertyChanged);

		private static void ColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var picker = bindable as CustomRGBPicker;
			if (picker != null)
			{
				if (newValue as Color? != null)
				{
					Color color = (Color)newValue;

					// Handlers are detached so the Text writes below do not run them and send the
					// incoming color back out through ColorChangedCommand.
					picker.RedEntry.TextChanged -= picker.RedEntry_TextChanged;
					picker.GreenEntry.TextChanged -= picker.GreenEntry_TextChanged;
					picker.BlueEntry.TextChanged -= picker.BlueEntry_TextChanged;

					// Color channels are doubles from 0 to 1, and the cast truncates: a channel of
					// 0.5 gives 127.5, stored as 127.
					picker._red = (int)(color.R * 255);
					picker._green = (int)(color.G * 255);
					picker._blue = (int)(color.B * 255);

					picker.RedEntry.Text = picker._red.ToString();
					picker.GreenEntry.Text = picker._green.ToString();
					picker.BlueEntry.Text = picker._blue.ToString();

					picker.RedEntry.TextChanged += picker.RedEntry_TextChanged;
					picker.GreenEntry.TextChanged += picker.GreenEntry_TextChanged;
					picker.BlueEntry.TextChanged += picker.BlueEntry_TextChanged;
				}
			}
		}

		public Color Color
		{
			get { return (Color)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		public static readonly BindableProperty ColorChangedCommandProperty = BindableProperty.Create(
			propertyName: nameof(ColorChangedCommand),
			returnType: typeof(ICommand),
			declaringType: typeof(CustomRGBPicker),
			defaultValue: null,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: null);

		public ICommand ColorChangedCommand
		{
			get { return (ICommand)GetValue(ColorChangedCommandProperty); }
			set { SetValue(ColorChangedCommandProperty, value); }
		}

		#endregion

		#region Methods

		#region View Lifecycle

		public CustomRGBPicker() : base()
		{
			InitializeComponent();

			if (Device.RuntimePlatform == Device.Android
				&& PersistenceManager.Instance.PreferedAppColorTheme == AppColorThemeEnum.Dark
				&& Application.Current.Resources.ContainsKey(DARK_THEME_KEY))
			{
				// The tint is applied only if the DarkTheme entry is a ResourceDictionary that
				// holds a Color under TextPrimaryTint; otherwise the entries keep their XAML
				// colors.
				ResourceDictionary darkResources = Application.Current.Resources[DARK_THEME_KEY] as ResourceDictionary;
				if (
					 darkResources != null
					&& darkResources.TryGetValue(TEXT_PRIMARY_TINT_KEY, out object textPrimaryTintValue)
					&& textPrimaryTintValue is Color textPrimaryTint)
				{
					RedEntry.TextColor = textPrimaryTint;
					GreenEntry.TextColor = textPrimaryTint;
					BlueEntry.TextColor = textPrimaryTint;
				}
			}

			// The entries are filled with "0" before the handlers are attached, so this initial
			// text does not execute the command.
			_red = RGB_MIN;
			_green = RGB_MIN;
			_blue = RGB_MIN;
			RedEntry.Text = _red.ToString();
			GreenEntry.Text = _green.ToString();
			BlueEntry.Text = _blue.ToString();

			RedEntry.TextChanged += RedEntry_TextChanged;
			GreenEntry.TextChanged += GreenEntry_TextChanged;
			BlueEntry.TextChanged += BlueEntry_TextChanged;
		}

		#endregion

		#region Event Handlers

		private void RedEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Detached while this handler rewrites RedEntry.Text, so the normalized text does not
			// re-enter the handler.
			RedEntry.TextChanged -= RedEntry_TextChanged;
			if (!string.IsNullOrEmpty(e.NewTextValue))
			{
				_red = GetValidRGBFromString(e.NewTextValue);
				ColorChangedCommand?.Execute(ColorFromRGB(_red, _green, _blue));
			}
			else
			{
				// A cleared entry resets the channel to 0 and shows "0" again, without executing
				// the command.
				_red = RGB_MIN;
			}
			// Writing the value back normalizes what the user typed: "300" becomes "255", and
			// "abc" becomes "0".
			RedEntry.Text = _red.ToString();
			RedEntry.TextChanged += RedEntry_TextChanged;
		}

		/// <summary>
		/// Follows the red handler's pattern for the green channel.
		/// </summary>
		private void GreenEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			GreenEntry.TextChanged -= GreenEntry_TextChanged;
			if (!String.IsNullOrEmpty(e.NewTextValue))
			{
				_green = GetValidRGBFromString(e.NewTextValue);
				ColorChangedCommand?.Execute(ColorFromRGB(_red, _green, _blue));
			}
			else
			{
				_green = RGB_MIN;
			}
			GreenEntry.Text = _green.ToString();
			GreenEntry.TextChanged += GreenEntry_TextChanged;
		}
		
		/// <summary>
		/// Follows the red handler's pattern for the blue channel.
		/// </summary>
		private void BlueEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			BlueEntry.TextChanged -= BlueEntry_TextChanged;
			if (!String.IsNullOrEmpty(e.NewTextValue))
			{
				_blue = GetValidRGBFromString(e.NewTextValue);
				ColorChangedCommand?.Execute(ColorFromRGB(_red, _green, _blue));
			}
			else
			{
				_blue = RGB_MIN;
			}
			BlueEntry.Text = _blue.ToString();
			BlueEntry.TextChanged += BlueEntry_TextChanged;
		}

		#endregion

		#region Private Helpers

		/// <summary>
		/// Empty or non-numeric text returns 0, and numbers outside the range are clamped: "-5"
		/// gives 0, "300" gives 255.
		/// </summary>
		int GetValidRGBFromString(String value)
		{
			var result = RGB_MIN;

			if (!String.IsNullOrEmpty(value))
			{
				if (Int32.TryParse(value, out var parsedValue))
				{
					if (parsedValue < RGB_MIN)
					{
						result = RGB_MIN;
					}
					else if (parsedValue > RGB_MAX)
					{
						result = RGB_MAX;
					}
					else
					{
						result = parsedValue;
					}
				}
			}

			return result;
		}

		Color ColorFromRGB(int red, int green, int blue)
		{
			// Dividing by 255 maps each channel back to the 0 to 1 range, so 255 gives 1.0 and 127
			// gives about 0.498.
			var color = new Color(((double)red / RGB_MAX), ((double)green / RGB_MAX), ((double)blue / RGB_MAX));
			return color;
		}

		#endregion

		#endregion
	}
}
