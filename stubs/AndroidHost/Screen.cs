// Stand-in for the phone's screen and the user's finger. Nothing is drawn: what is shown is the popups and the pages the
// platform shows, and a tap is what Android's Forms platform calls for it: a button's click, a switch's toggle, the
// TouchEffect's press and release, a tap gesture's recogniser, a list row's tap, a toolbar item's activation, a
// popup's background click. A slide is a StepSlider's pan (start, moves, end) or what OneWaySlider's renderer sends for
// a SeekBar's drag; a swipe sets a carousel's Position as its renderer does; a pull runs a list's or a
// PullToRefreshLayout's refresh. Called on the main thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Refractored.XamForms.PullToRefresh;
using Rg.Plugins.Popup.Services;
using TORMETO.View.Controls;
using TORMETO.View.Controls.Sliders;
using TORMETO.View.Effects.Touch;
using Xamarin.Forms;

namespace AndroidHost
{
    public static class Screen
    {
        // What the user can touch, the frontmost first: the top popup, which covers the rest; without one, the page shown
        // and the pages holding it. Nothing while the app is not in front.
        public static IEnumerable<Page> Pages
        {
            get
            {
                var shown = new List<Page>();
                if (((Android.App.Application)Android.App.Application.Context).TopActivity?.HasWindowFocus != true)
                    return shown;
                Collect(Application.Current?.MainPage, shown);
                var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
                return popup != null ? new[] { popup } : Enumerable.Reverse(shown);
            }
        }

        // The visible elements of the frontmost page.
        static IEnumerable<Element> Shown => Pages.Take(1).SelectMany(Elements);

        // What the frontmost page shows, a line per element that has an AutomationId or shows something: "[AutomationId]
        // text", with a switch's state, a slider's value, an entry's text, an image's file or a list's refreshing
        // as its text; a toolbar item's icon file follows its text.
        public static IEnumerable<string> Lines => Shown
            .Select(element => ((element.AutomationId == null ? "" : $"[{element.AutomationId}] ") + (element switch
            {
                Switch toggle => toggle.IsToggled ? "on" : "off",
                Slider slider => Math.Round(slider.Value, 2).ToString(CultureInfo.InvariantCulture),
                StepSlider slider => Math.Round(slider.Value, 2).ToString(CultureInfo.InvariantCulture),
                Entry entry => entry.Text,
                Image { Source: FileImageSource file } => file.File,
                MenuItem { IconImageSource: FileImageSource icon } item => $"{item.Text} {icon.File}".Trim(),
                ListView { IsRefreshing: true } => "refreshing",
                PullToRefreshLayout layout when (bool)layout.GetValue(PullToRefreshLayout.IsRefreshingProperty) => "refreshing",
                _ => Text(element)
            })).Trim())
            .Where(line => line.Length > 0);

        // The visible element on the frontmost page whose AutomationId or trimmed text is name; null if none. "row > name"
        // is the one named so in the row showing row: the nearest holder of the element showing row that holds one.
        public static Element Find(string name) => Find(Shown, name);

        static Element Find(IEnumerable<Element> shown, string name)
        {
            var split = name.IndexOf(" > ");
            if (split < 0)
                return shown.FirstOrDefault(element => element.AutomationId == name || Text(element)?.Trim() == name);
            return Find(shown, name.Substring(0, split)) is Element row
                ? Holders(row).Select(holder => Find(Elements(holder), name.Substring(split + 3))).FirstOrDefault(found => found != null)
                : null;
        }

        static IEnumerable<Element> Holders(Element element)
        {
            for (; element != null; element = element.Parent)
                yield return element;
        }

        // A line of input that is the user's: "<drawer>", "<pull>", "<background>", "<swipe left>" or "<swipe right>" and
        // a carousel's name (or none, the first shown), "name=value" for a field's text or a slider's value ("=text" the
        // first field), or a tap by name; false if it does nothing.
        public static bool Input(string name)
        {
            var split = name.IndexOf('=');
            return name switch
            {
                "<drawer>" => OpenDrawer(),
                "<pull>" => Pull(),
                "<background>" => TapBackground(),
                _ when name.StartsWith("<swipe left>") => Swipe(name.Substring(12).Trim(), 1),
                _ when name.StartsWith("<swipe right>") => Swipe(name.Substring(13).Trim(), -1),
                _ when split >= 0 => Set(name.Substring(0, split).Trim(), name.Substring(split + 1)),
                _ => Tap(name)
            };
        }

        // The platform's drawer button opens the drawer of the flyout page shown; false if there is none.
        public static bool OpenDrawer()
        {
            var flyoutPage = Pages.OfType<FlyoutPage>().FirstOrDefault();
            if (flyoutPage != null)
                flyoutPage.IsPresented = true;
            return flyoutPage != null;
        }

        // Taps the element found by name (a StepSlider's knob for the slider), or the nearest one holding it that takes
        // taps; false if there is none, or if a disabled one takes the tap (it does nothing).
        public static bool Tap(string name)
        {
            var found = Find(name);
            for (var element = found is StepSlider slider ? Knob(slider) : found; element != null && !(element is VisualElement { IsEnabled: false }); element = element.Parent)
            {
                if (TapOn(element))
                    return true;
            }
            return false;
        }

        // Types text into the field named (none: the frontmost page's first, which the page focuses), or drags the slider
        // named to the value; false if there is no such field or slider, or it is disabled.
        public static bool Set(string name, string value)
        {
            var element = name.Length == 0 ? Shown.OfType<Entry>().FirstOrDefault() : Find(name);
            if (element is VisualElement { IsEnabled: false })
                return false;
            switch (element)
            {
                case Entry entry:
                    entry.Text = value;
                    return true;
                case StepSlider slider when double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var to):
                    Slide(slider, to);
                    return true;
                case OneWaySlider slider when double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var to):
                    // The renderer's SeekBar counts 0 to 1000 from Minimum to Maximum and reports the progress in tenths.
                    var progress = Math.Round(Math.Clamp((to - slider.Minimum) / (slider.Maximum - slider.Minimum), 0, 1) * 1000);
                    slider.SlideStartedCommand?.Execute(null);
                    slider.SlidingCommand?.Execute(progress / 10d);
                    slider.SlideCompletedCommand?.Execute(progress / 10d);
                    return true;
            }
            return false;
        }

        // A finger on the knob moves along the bar to the value's place and lifts. The headless platform lays nothing out,
        // so an unsized slider first gets the size it asks for (the screen's width, 360, where it asks none).
        static void Slide(StepSlider slider, double value)
        {
            if (slider.Width <= 0 || slider.Height <= 0)
                slider.Layout(new Rectangle(0, 0, slider.WidthRequest > 0 ? slider.WidthRequest : 360, slider.HeightRequest > 0 ? slider.HeightRequest : 360));
            var steps = slider.StepItems?.Count() ?? 0;
            double minimum = steps > 0 ? 0 : slider.Minimum, maximum = steps > 0 ? steps - 1 : slider.Maximum;
            var knob = AbsoluteLayout.GetLayoutBounds(Knob(slider));
            var vertical = slider.Orientation == OrientationEnum.Vertical;
            var travel = ((value - minimum) / (maximum - minimum) - (vertical ? 1 - knob.Y : knob.X)) * ((vertical ? slider.Height : slider.Width) - knob.Width);
            var pan = (IPanGestureController)slider.GestureRecognizers.OfType<PanGestureRecognizer>().First();
            pan.SendPanStarted(slider, 1);
            foreach (var part in new[] { travel / 2, travel })
                pan.SendPan(slider, vertical ? 0 : part, vertical ? -part : 0, 1);
            pan.SendPanCompleted(slider, 1);
        }

        // The slider's knob: the part of it that takes taps.
        static Element Knob(StepSlider slider) =>
            Elements(slider).OfType<View>().First(view => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

        // A swipe across the carousel named (or the first shown) to the next (1) or previous (-1) page, if there is one.
        static bool Swipe(string name, int by)
        {
            if (!((name.Length == 0 ? Shown.OfType<Xamarin.Forms.CarouselView>().FirstOrDefault() : Find(name)) is Xamarin.Forms.CarouselView carousel) || !carousel.IsSwipeEnabled)
                return false;
            var position = carousel.Position + by;
            if (position >= 0 && position < carousel.ItemsSource.Cast<object>().Count())
                ((IElementController)carousel).SetValueFromRenderer(Xamarin.Forms.CarouselView.PositionProperty, position);
            return true;
        }

        // A tap on the top popup's background, around its content; false if no popup is shown.
        static bool TapBackground()
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            popup?.SendBackgroundClick();
            return popup != null;
        }

        // A pull down on the first list shown that refreshes; it refreshes unless it already is.
        static bool Pull()
        {
            switch (Shown.FirstOrDefault(element => element is ListView { IsPullToRefreshEnabled: true } || element is PullToRefreshLayout { IsPullToRefreshEnabled: true }))
            {
                case ListView list:
                    if (!list.IsRefreshing)
                        ((IListViewController)list).SendRefreshing();
                    return true;
                case PullToRefreshLayout layout:
                    if (!(bool)layout.GetValue(PullToRefreshLayout.IsRefreshingProperty))
                        ((ICommand)layout.GetValue(PullToRefreshLayout.RefreshCommandProperty))?.Execute(null);
                    return true;
            }
            return false;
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
            // A carousel shows its current page.
            if (element is Xamarin.Forms.CarouselView carousel)
                children = carousel.ItemsSource?.OfType<Element>().Skip(carousel.Position).Take(1) ?? children;

            foreach (var child in children.ToList())
            {
                foreach (var descendant in Elements(child))
                    yield return descendant;
            }
        }

        static string Text(Element element) => element switch
        {
            Label label => label.Text ?? label.FormattedText?.ToString(),
            Button button => button.Text,
            MenuItem item => item.Text,
            _ => null
        };
    }
}
