/*
 * Animation and automation helpers for VisualElement: ColorTo runs a named Forms animation that
 * blends two colors and reports each frame through a callback, and CancelAnimation aborts it by
 * that same name.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TORMETO.View.Extensions
{
	public static class ViewExtension
	{
		public static Task<bool> ColorTo(this VisualElement self, Color fromColor, Color toColor, System.Action<Color> callback, uint length = 250, Easing easing = null)
		{
			// Each channel is linear in t; at t = 0.5, red going from 0 to 1 gives 0.5. Easing
			// defaults to Linear.
			return ColorAnimation(self, "ColorTo", t => Color.FromRgba(
				fromColor.R + t * (toColor.R - fromColor.R),
				fromColor.G + t * (toColor.G - fromColor.G),
				fromColor.B + t * (toColor.B - fromColor.B),
				fromColor.A + t * (toColor.A - fromColor.A)), callback, length, easing ?? Easing.Linear);
		}

		public static void CancelAnimation(this VisualElement self)
		{
			self.AbortAnimation("ColorTo");
		}

		static Task<bool> ColorAnimation(VisualElement element, string name, System.Func<double, Color> transform, System.Action<Color> callback, uint length, Easing easing = null)
		{
			var taskCompletionSource = new TaskCompletionSource<bool>();

			// Runs at a 16 ms frame rate; the task completes with the finished callback's bool,
			// which is true when the animation was cancelled.
			element.Animate(name, transform, callback, 16, length, easing, (v, c) => taskCompletionSource.SetResult(c));

			// ReSharper disable once MethodHasAsyncOverload
			return taskCompletionSource.Task;
		}

        public static void SetAutomationId(this Element self, string automationId)
        {
            // Only fills an unset id, because Xamarin.Forms throws when AutomationId is changed
            // after being set.
            if (string.IsNullOrEmpty(self.AutomationId))
            {
                self.AutomationId = automationId;
            }
        }
	}
}
