// Stand-in for Rg.Plugins.Popup: the popup stack. A pushed page is shown over the app (its Parent is the main page,
// so dynamic resources resolve) and receives Appearing; a removed one receives Disappearing and loses its Parent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        // A copy, bottom (first pushed) first.
        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (_stack) return _stack.ToList(); }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (_stack)
            {
                if (_stack.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already.");
                _stack.Add(page);
            }
            page.Parent = Application.Current?.MainPage;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true) => Close(s => new[] { Top(s) });

        public Task PopAllAsync(bool animate = true) => Close(s => { Top(s); return Enumerable.Reverse(s); });

        public Task RemovePageAsync(PopupPage page, bool animate = true) => Close(s => s.Contains(page)
            ? new[] { page }
            : throw new InvalidOperationException("The page has not been pushed yet or has been removed already."));

        // As in the plugin's 1.x, popping an empty stack throws IndexOutOfRangeException (the app's safe pops catch it).
        static PopupPage Top(List<PopupPage> stack) => stack.Count > 0
            ? stack[stack.Count - 1]
            : throw new IndexOutOfRangeException("There is no page in PopupStack.");

        Task Close(Func<List<PopupPage>, IEnumerable<PopupPage>> pick)
        {
            List<PopupPage> closing;
            lock (_stack)
            {
                closing = pick(_stack).ToList();
                _stack.RemoveAll(closing.Contains);
            }
            foreach (var page in closing)
            {
                page.SendDisappearing();
                page.Parent = null;
            }
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true) => PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation sender, bool animate = true) => PopupNavigation.Instance.PopAsync(animate);

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true) => PopupNavigation.Instance.PopAllAsync(animate);

        public static Task RemovePopupPageAsync(this INavigation sender, PopupPage page, bool animate = true) => PopupNavigation.Instance.RemovePageAsync(page, animate);
    }
}
