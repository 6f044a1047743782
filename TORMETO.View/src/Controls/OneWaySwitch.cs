/*
 * Separates the state a binding shows from a toggle by the user. A change to OneWayIsToggled
 * writes IsToggled inside a guard flag. The Toggled handler added in the constructor runs
 * ToggledByUserCommand only while that flag is clear.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TORMETO.View.Controls
{
    /// <summary>
    /// Switch that mirrors OneWayIsToggled without reporting it; only a toggle by the user runs
    /// ToggledByUserCommand, with the new state. Auto switches the renderer to the auto look.
    /// </summary>
    public class OneWaySwitch : Switch
    {
        /// <summary>
        /// True only while OneWayIsToggledPropertyChanged writes IsToggled. The Toggled event
        /// raised by that write finds it set and reports nothing.
        /// </summary>
        private bool _isMirroring;

        public static readonly BindableProperty AutoProperty = BindableProperty.Create(nameof(Auto), typeof(bool), typeof(OneWaySwitch), false);

        /// <summary>
        /// The callback runs only when OneWayIsToggled actually changes. When IsToggled already
        /// holds the new value, no Toggled event follows.
        /// </summary>
        public static readonly BindableProperty OneWayIsToggledProperty = BindableProperty.Create(nameof(OneWayIsToggled), typeof(bool), typeof(OneWaySwitch), false, propertyChanged: OneWayIsToggledPropertyChanged);

        public static readonly BindableProperty ToggledByUserCommandProperty = BindableProperty.Create(nameof(ToggledByUserCommand), typeof(ICommand), typeof(OneWaySwitch));

        private static void OneWayIsToggledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (OneWaySwitch)bindable;

            control._isMirroring = true;
            control.IsToggled = (bool)newValue;
            control._isMirroring = false;
        }

        public OneWaySwitch()
        {
            Toggled += (sender, e) =>
            {
                // e.Value is the switch's new state. With no command, or one whose CanExecute
                // refuses it, the toggle is not reported. OneWayIsToggled is left as it was, so
                // the switch shows the user's state until a new value is pushed in.
                if (!_isMirroring && (ToggledByUserCommand?.CanExecute(e.Value) ?? false))
                {
                    ToggledByUserCommand.Execute(e.Value);
                }
            };
        }

        public bool Auto
        {
            get => (bool)GetValue(AutoProperty);
            set => SetValue(AutoProperty, value);
        }

        public bool OneWayIsToggled
        {
            get => (bool)GetValue(OneWayIsToggledProperty);
            set => SetValue(OneWayIsToggledProperty, value);
        }

        public ICommand ToggledByUserCommand
        {
            get => (ICommand)GetValue(ToggledByUserCommandProperty);
            set => SetValue(ToggledByUserCommandProperty, value);
        }
    }
}
