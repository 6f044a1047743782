/*
 * RoutingEffect whose constructor name is how Xamarin.Forms looks up the platform effect
 * registered under that group and name; OnTouchAction raises TouchAction with the given element as
 * sender and does nothing when no handler is attached.
 */
using System;
using Xamarin.Forms;

namespace TORMETO.View.Effects.Touch
{
	public class TouchEffect : RoutingEffect
	{
		public bool ShouldCapture { get; set; }

		public event EventHandler<TouchActionEventArgs> TouchAction;

		public TouchEffect() : base("TORMETO.TouchEffect")
		{
		}

		public void Attach()
		{
			OnAttached();
		}

		public void Detach()
		{
			OnDetached();
		}

		public void OnTouchAction(Element element, TouchActionEventArgs args)
		{
			TouchAction?.Invoke(element, args);
		}
	}
}
