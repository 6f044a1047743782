// Stand-in for Android itself: it launches the app's MainLauncher activity with the intent given on the command line
// (none, or a deep link such as tormeto://connect?Id=D0:C0:DE:00:00:01), runs the main Looper, and prints each page and
// popup as it is shown. A line of input is the phone's or the system's (Phone.Input: "<back>", "<home>", "<launch>",
// "<bluetooth off>", "<out of reach NAME>"...) or the screen's (Screen.Input: a tap on what is shown, "name=value" typed
// into a field or slid to on a slider, "<drawer>", "<pull>", "<background>", "<swipe left>" and "<swipe right>"); an
// empty line prints what is shown.
// It runs until Ctrl+C or the end of input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var exit = new CancellationTokenSource();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                exit.Cancel();
            };

            Xamarin.Forms.Application shownApplication = null;
            HeadlessPlatform.PageShown += page =>
            {
                // The first page of each App; the App reports every page after it.
                if (Xamarin.Forms.Application.Current == shownApplication)
                    return;
                shownApplication = Xamarin.Forms.Application.Current;
                Print(page);
                shownApplication.PageAppearing += (sender, shown) => Print(shown);
            };

            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    var name = line.Trim();
                    Looper.MainLooper.Post(() =>
                    {
                        if (name.Length == 0)
                            Console.WriteLine(string.Join(Environment.NewLine, Screen.Lines.Select(line => "  " + line)));
                        else if (!(Phone.Input(name) || Screen.Input(name)))
                            Console.WriteLine($"Nothing to tap: {name}");
                    });
                }
                exit.Cancel();
            }) { IsBackground = true }.Start();

            Launch(args.FirstOrDefault());
            Looper.MainLooper.Loop(exit.Token);
        }

        // As Android does on a tap of the app's icon (uri null) or of a link to it: starts the activity the manifest
        // names the MainLauncher with a MAIN intent, which brings a running app to the front, or with a VIEW intent for a
        // link. The app's files live in MyDocuments, made here if missing.
        public static void Launch(string uri)
        {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));

            var context = Android.App.Application.Context;
            var launcher = typeof(TORMETO.Droid.MainActivity).Assembly.GetTypes().Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            context.StartActivity(uri == null ? new Intent(Intent.ActionMain, null, context, launcher) : new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri), context, launcher));
        }

        // Pages that only hold others (navigation pages) are not printed.
        static void Print(Page page)
        {
            if (!(page is NavigationPage))
                Console.WriteLine($"{(page is PopupPage ? "popup" : "page")}: {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : $" \"{page.Title}\"")}");
        }
    }
}
