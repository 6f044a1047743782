/*
 * Turns TouchEffect events into one pressed or released state for an image. The id of each touch
 * is kept in a list while it is down, and the control counts as pressed while that list is
 * non-empty. OnTouchActionAsync runs only when that state flips, so a second finger on an already
 * pressed image causes no extra call. Subclasses decide how to react and call
 * InvokeTouchedEventCommand to raise Touched and run TouchedCommand. Touches are captured only
 * while the image is both visible and enabled.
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
	/// <summary>
	/// Image counterpart of BaseButtonFrame: tracks touches by id and reports press and release
	/// transitions to subclasses, which fade between Alpha and TouchedAlpha.
	/// </summary>
	public abstract class BaseButtonImage : Image
	{
		readonly List<long> _touchActionIdList;
		readonly TouchEffect _effect;
		bool _isPressed;

		public static readonly BindableProperty AlphaProperty =
			BindableProperty.Create(
				nameof(Alpha),
				typeof(double),
				typeof(BaseButtonImage),
				1d,
				propertyChanged: AlphaPropertyChanged);

		public static readonly BindableProperty TouchedAlphaProperty =
			BindableProperty.Create(
				nameof(TouchedAlpha),
				typeof(double),
				typeof(BaseButtonImage),
				1d,
				propertyChanged: TouchedAlphaPropertyChanged);

		public static readonly BindableProperty TouchedCommandProperty =
			BindableProperty.Create(
				nameof(TouchedCommand),
				typeof(ICommand),
				typeof(BaseButtonImage),
				null,
				BindingMode.TwoWay);

		private static void AlphaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is BaseButtonImage control)
			{
				// Alpha is the resting opacity.
				control.Opacity = control.Alpha;
				// CanAnimate is recomputed here as well as when TouchedAlpha changes, because
				// changing either value alone can make the pair equal or different.
				control.CanAnimate = control.Alpha != control.TouchedAlpha;
			}
		}

		private static void TouchedAlphaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is BaseButtonImage control)
			{
				// Animation needs the two opacities to differ; with both left at 1 nothing fades.
				control.CanAnimate = control.Alpha != control.TouchedAlpha;
			}
		}

		public double Alpha
		{
			get => (double)GetValue(AlphaProperty);
			set => SetValue(AlphaProperty, value);
		}

		public double TouchedAlpha
		{
			get => (double)GetValue(TouchedAlphaProperty);
			set => SetValue(TouchedAlphaProperty, value);
		}

		public ICommand TouchedCommand
		{
			get => (ICommand)GetValue(TouchedCommandProperty);
			set => SetValue(TouchedCommandProperty, value);
		}

		protected bool CanAnimate { get; private set; }

		public event EventHandler<TouchedEventArgs> Touched;

		public BaseButtonImage() : base()
		{
			_touchActionIdList = new List<long>();

			_effect = new TouchEffect();
			_effect.TouchAction += HandleTouchAction;
			// This sets the starting value; later changes to IsVisible or IsEnabled update it in
			// OnPropertyChanged.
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

		/// <summary>
		/// Example with two fingers. Finger 1 Pressed gives {1}; the state goes from false to true,
		/// so the subclass gets Pressed. Finger 2 Pressed gives {1,2} and no call. Finger 1
		/// Released gives {2} and no call. Finger 2 Exited gives {}, so the subclass gets Exited.
		/// </summary>
		public async void HandleTouchAction(object sender, TouchActionEventArgs e)
		{
			switch (e.TouchActionType)
			{
				case TouchActionTypeEnum.Pressed:
					AddTouchAction(e.Id);
					break;
				case TouchActionTypeEnum.Entered:
					// Entered counts only while the finger is still in contact, so a finger
					// sliding back onto the image presses it again.
					if (e.IsInContact)
						AddTouchAction(e.Id);
					break;
				case TouchActionTypeEnum.Released:
				case TouchActionTypeEnum.Exited:
				case TouchActionTypeEnum.Cancelled:
					// Removing an id that is not in the list leaves the list unchanged, so a
					// release without a matching press changes nothing.
					_touchActionIdList.Remove(e.Id);
					break;
			}

			// Subclasses are called only when the pressed state flips.
			if (_isPressed != _touchActionIdList.Any())
			{
				_isPressed = _touchActionIdList.Any();
				await OnTouchActionAsync(e.TouchActionType);
			}
		}

		private void AddTouchAction(long id)
		{
			// A Pressed followed by Entered for the same finger keeps a single entry, so one
			// Released is enough to clear it.
			if (!_touchActionIdList.Contains(id))
			{
				_touchActionIdList.Add(id);
			}
		}

		protected abstract Task OnTouchActionAsync(TouchActionTypeEnum touchAction);

		protected void InvokeTouchedEventCommand(TouchedEventArgs args)
		{
			Touched?.Invoke(this, args);

			// With a null command or a false CanExecute, only the Touched event fires; the command
			// always gets a null parameter.
			if (TouchedCommand?.CanExecute(null) ?? false)
			{
				TouchedCommand?.Execute(null);
			}
		}
	}
}
