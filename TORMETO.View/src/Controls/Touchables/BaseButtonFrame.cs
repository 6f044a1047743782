/*
 * Turns a Frame into a touchable button. It attaches a TouchEffect, keeps the ids of the touches
 * now on the frame, and tells subclasses only when the frame as a whole changes between pressed
 * and not pressed. Touch events enter through HandleTouchAction, which updates the id list.
 * ExecuteOnTouchActionAsync then compares that list with _isPressed and calls the abstract
 * OnTouchActionAsync on a change. Color drives BackgroundColor, and subclasses report touches
 * through InvokeTouchedEventCommand.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using TORMETO.View.Effects.Touch;
using Xamarin.Forms;
using TORMETO.View.Controls.Touchables.Args;

namespace TORMETO.View.Controls.Touchables
{
	public abstract class BaseButtonFrame : Frame
	{
		protected const int ANIMATION_LENGTH_MS = 100;

		/// <summary>
		/// Ids of the touches now pressing on the frame, each kept once; with several fingers it
		/// holds several ids.
		/// </summary>
		readonly List<long> _touchActionIdList;
		readonly TouchEffect _effect;
		bool _isPressed;

		public static readonly BindableProperty ColorProperty =
			BindableProperty.Create(
				nameof(Color),
				typeof(Color),
				typeof(BaseButtonFrame),
				Color.Default,
				BindingMode.TwoWay,
				propertyChanged: ColorPropertyChanged);

		public static readonly BindableProperty TouchedColorProperty =
			BindableProperty.Create(
				nameof(TouchedColor),
				typeof(Color),
				typeof(BaseButtonFrame),
				Color.Default,
				BindingMode.OneWay,
				propertyChanged: TouchedColorPropertyChanged);

		public static readonly BindableProperty TouchedCommandProperty =
			BindableProperty.Create(
				nameof(TouchedCommand),
				typeof(ICommand),
				typeof(BaseButtonFrame),
				null,
				BindingMode.TwoWay);

		public static readonly BindableProperty TouchedCommandParameterProperty =
			BindableProperty.Create(
				nameof(TouchedCommandParameter),
				typeof(object),
				typeof(BaseButtonImage),
				null,
				BindingMode.TwoWay);

		private static void ColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is BaseButtonFrame control)
			{
				// The first Color is copied only if BackgroundColor is still its default, so an
				// explicit BackgroundColor wins and Color then never overrides it; once copied,
				// every later Color change follows.
				if (!control.IsInitialColorSet && control.BackgroundColor == (Color)VisualElement.BackgroundColorProperty.DefaultValue)
                {
					control.BackgroundColor = control.Color;
					control.IsInitialColorSet = true;
                }
				else if (control.IsInitialColorSet)
				{
					control.BackgroundColor = control.Color;
				}

				// Both colour callbacks recompute this because either property may be set first.
				// For example, a red Color with TouchedColor still Default gives false.
				control.CanAnimate = control.Color != Color.Default && control.TouchedColor != Color.Default;
			}
		}

		private static void TouchedColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is BaseButtonFrame control)
			{
				control.CanAnimate =
					control.Color != Color.Default && control.TouchedColor != Color.Default;
			}
		}

		public Color Color
		{
			get { return (Color)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		public Color TouchedColor
		{
			get { return (Color)GetValue(TouchedColorProperty); }
			set { SetValue(TouchedColorProperty, value); }
		}

		public ICommand TouchedCommand
		{
			get => (ICommand)GetValue(TouchedCommandProperty);
			set => SetValue(TouchedCommandProperty, value);
		}

		public object TouchedCommandParameter
		{
			get => GetValue(TouchedCommandParameterProperty);
			set => SetValue(TouchedCommandParameterProperty, value);
		}

		protected bool CanAnimate { get; private set; }

		protected bool IsInitialColorSet { get; private set; }

		public event EventHandler<TouchedEventArgs> Touched;

		public BaseButtonFrame() : base()
		{
			_touchActionIdList = new List<long>();

			_effect = new TouchEffect();
			_effect.TouchAction += HandleTouchAction;
			// Capture is on only while the frame is visible and enabled; OnPropertyChanged keeps
			// this in step later.
			_effect.ShouldCapture = IsVisible && IsEnabled;
			Effects.Add(_effect);
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			switch (propertyName)
			{
				case nameof(IsVisible):
				case nameof(IsEnabled):
					_effect.ShouldCapture = IsVisible && IsEnabled;
					break;
			}
		}

		public async void HandleTouchAction(object sender, TouchActionEventArgs e)
		{
			switch (e.TouchActionType)
			{
				case TouchActionTypeEnum.Pressed:
					AddTouchAction(e.Id);
					break;
				case TouchActionTypeEnum.Entered:
					// Entered counts only while the finger is still down, as when a press slides
					// back onto the frame.
					if(e.IsInContact)
						AddTouchAction(e.Id);
					break;
				case TouchActionTypeEnum.Released:
				case TouchActionTypeEnum.Exited:
				case TouchActionTypeEnum.Cancelled:
					// Exited removes the id, so dragging a finger off ends the pressed state even
					// though it is still touching the screen.
					RemoveTouchAction(e.Id);
					break;
			}

			await ExecuteOnTouchActionAsync(e.TouchActionType);
		}

		private void AddTouchAction(long id)
		{
			if (!_touchActionIdList.Contains(id))
			{
				_touchActionIdList.Add(id);
			}
		}

		private void RemoveTouchAction(long id)
		{
			if (_touchActionIdList.Contains(id))
			{
				_touchActionIdList.Remove(id);
			}
		}

		private async Task ExecuteOnTouchActionAsync(TouchActionTypeEnum touchAction)
		{
			// Calls the subclass only on a flip. With two fingers, the first Pressed goes false to
			// true and calls; the second Pressed and the first Released cause no call; the last
			// Released goes to false and calls with Released.
			if (_isPressed != _touchActionIdList.Any())
			{
				_isPressed = _touchActionIdList.Any();
				await OnTouchActionAsync(touchAction);
			}
		}

		protected abstract Task OnTouchActionAsync(TouchActionTypeEnum touchAction);

		protected void InvokeTouchedEventCommand(TouchedEventArgs args)
		{
			Touched?.Invoke(this, args);

			// Touched handlers run first. The command runs only when it exists and CanExecute
			// returns true for the same parameter.
			if (TouchedCommand?.CanExecute(TouchedCommandParameter) ?? false)
			{
				TouchedCommand?.Execute(TouchedCommandParameter);
			}
		}
	}
}
