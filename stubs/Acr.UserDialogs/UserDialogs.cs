// Stand-in for Acr.UserDialogs: with no screen, the loading indicator and the toast write what they would show to the console.
using System;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        // Android entry point; the stand-in needs no activity.
        public static void Init(Func<object> topActivityFactory)
        {
        }

        public void ShowLoading(string title) => Console.WriteLine($"[loading] {title}");

        public void HideLoading() => Console.WriteLine("[loading] hidden");

        public void Toast(string title, TimeSpan dismissTimer) => Console.WriteLine($"[toast {dismissTimer.TotalSeconds:0.#} s] {title}");
    }
}
