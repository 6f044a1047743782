// Stand-in for the phone's screen and the user's finger. Nothing is drawn: what is shown is the popups and the pages the
// platform shows, and a tap is what Android's Forms platform calls for it: a button's click, a switch's toggle, the
// TouchEffect's press and release, a tap gesture's recogniser, a list row's tap, a toolbar item's activation.
// Called on the main thread.
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using TORMETO.View.Effects.Touch;
using Xamarin.Forms;

namespace AndroidHost
{
    public static class Screen
    {
        // What the user can touch, the frontmost first: the top popup, which covers the rest; without one, the page shown
        // and the pages holding it.
        public static IEnumerable<Page> Pages
        {
            get
            {
                var shown = new List<Page>();
                Collect(Application.Current?.MainPage, shown);
                var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
                return popup != null ? new[] { popup } : Enumerable.Reverse(shown);
            }
        }

        // What the frontmost page shows, a line per element that has an AutomationId or a text: "[AutomationId] text", with
        // a switch's state as its text.
        public static IEnumerable<string> Lines => Pages.Take(1).SelectMany(Elements)
            .Select(element => ((element.AutomationId == null ? "" : $"[{element.AutomationId}] ") + (element is Switch toggle ? (toggle.IsToggled ? "on" : "off") : Text(element))).Trim())
            .Where(line => line.Length > 0);

        // The visible element on the frontmost page whose AutomationId or text is name; null if none.
        public static Element Find(string name) =>
            Pages.Take(1).SelectMany(Elements).FirstOrDefault(element => element.AutomationId == name || Text(element) == name);

        // A line of input that is the user's: "<drawer>", "=" and the text typed, or a tap by name; false if it does nothing.
        public static bool Input(string name) =>
            name == "<drawer>" ? OpenDrawer() : name.StartsWith("=") ? Type(name.Substring(1)) : Tap(name);

        // The platform's drawer button opens the drawer of the flyout page shown; false if there is none.
        public static bool OpenDrawer()
        {
            var flyoutPage = Pages.OfType<FlyoutPage>().FirstOrDefault();
            if (flyoutPage != null)
                flyoutPage.IsPresented = true;
            return flyoutPage != null;
        }

        // Taps the element found by name, or the nearest one holding it that takes taps; false if there is none, or if a
        // disabled one takes the tap (it does nothing).
        public static bool Tap(string name)
        {
            for (var element = Find(name); element != null && !(element is VisualElement { IsEnabled: false }); element = element.Parent)
            {
                if (TapOn(element))
                    return true;
            }
            return false;
        }

        // Types text into the frontmost page's first text field, where the keyboard types (the page focuses it); false if none.
        public static bool Type(string text)
        {
            var entry = Pages.Take(1).SelectMany(Elements).OfType<Entry>().FirstOrDefault();
            if (entry != null)
                entry.Text = text;
            return entry != null;
        }

        static bool TapOn(Element element)
        {
            switch (element)
            {
                case Button button:
                    button.SendClicked();
                    return true;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return true;
                case MenuItem item:
                    ((IMenuItemController)item).Activate();
                    return true;
                case Cell cell when cell.Parent is ListView list:
                    list.NotifyRowTapped(list.TemplatedItems.IndexOf(cell), cell);
                    return true;
            }

            if (element.Effects.OfType<TouchEffect>().FirstOrDefault() is TouchEffect touch)
            {
                touch.OnTouchAction(element, new TouchActionEventArgs(0, TouchActionTypeEnum.Pressed, Point.Zero, true));
                touch.OnTouchAction(element, new TouchActionEventArgs(0, TouchActionTypeEnum.Released, Point.Zero, false));
                return true;
            }

            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
            {
                tap.SendTapped(view);
                return true;
            }
            return false;
        }

        static void Collect(Page page, List<Page> shown)
        {
            if (page == null)
                return;
            shown.Add(page);
            // An open drawer covers the detail.
            if (page is FlyoutPage flyoutPage)
                Collect(flyoutPage.IsPresented ? flyoutPage.Flyout : flyoutPage.Detail, shown);
            if (page is NavigationPage navigationPage)
                Collect(navigationPage.CurrentPage, shown);
        }

        // The element and the visible ones in it: a page's title view and toolbar items, a list's rows (their cells), a
        // layout's children.
        static IEnumerable<Element> Elements(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;

            var children = ((IElementController)element).LogicalChildren.AsEnumerable();
            if (element is Page page)
                children = page.ToolbarItems.Concat(children).Prepend(NavigationPage.GetTitleView(page)).OfType<Element>();
            if (element is ListView list)
                children = list.TemplatedItems;

            foreach (var child in children.ToList())
            {
                foreach (var descendant in Elements(child))
                    yield return descendant;
            }
        }

        static string Text(Element element) => element switch
        {
            Label label => label.Text,
            Button button => button.Text,
            MenuItem item => item.Text,
            _ => null
        };
    }
}
