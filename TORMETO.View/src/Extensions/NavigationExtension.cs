/*
 * Wraps popup dismissal from Rg.Plugins.Popup so that overlapping calls are serialized and popping
 * with an empty stack is skipped. Both methods share one static AsyncLock, check the popup stack
 * before taking it and again inside it, and swallow an IndexOutOfRangeException raised while
 * popping.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Nito.AsyncEx;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace TORMETO.View.Extensions
{
	public static class NavigationExtension
	{
		/// <summary>
		/// Shared by both methods, so a pop-all and a single pop never run at the same time.
		/// </summary>
		static readonly AsyncLock _popAsyncLock = new AsyncLock();

		public static async Task SafePopAllPopupAsync(this INavigation sender, bool animate = true)
		{
            try
            {
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    using (await _popAsyncLock.LockAsync())
                    {
                        // Rechecked inside the lock because another caller may have emptied the
                        // stack while this one waited.
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            await sender.PopAllPopupAsync(animate);
                        }
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
                //We ignore and do nothing..."We mitigate the crash"
            }
		}

		public static async Task SafePopPopupAsync(this INavigation sender, bool animate = true)
		{
            try
            {
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    using (await _popAsyncLock.LockAsync())
                    {
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            await sender.PopPopupAsync(animate);
                        }
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
                //We ignore and do nothing..."We mitigate the crash"
            }
		}
	}
}
