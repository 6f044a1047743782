using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace TORMETO.Tests
{
    // The program as the README starts it: the stand-in host in a process of its own, with a new home (a first start);
    // the user reads its output and types the taps.
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsTheTermsThenAfterAcceptanceTheDrawerAndTheSimulatedDevices()
        {
            var home = Path.Combine(Path.GetTempPath(), "tormeto-start-" + Guid.NewGuid().ToString("N"));
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.Environment["HOME"] = home;
            var output = new BlockingCollection<string>();
            using var host = Process.Start(start);
            host.OutputDataReceived += (sender, e) => output.Add(e.Data ?? "");
            host.BeginOutputReadLine();
            try
            {
                // Each page in this order; other lines may come between them.
                foreach (var page in new[] { "page: SplashPage", "page: TermsAndConditionsPage", "page: DrawerMenuPage", "page: AccessPointListPage" })
                {
                    if (page == "page: DrawerMenuPage")
                    {
                        host.StandardInput.WriteLine("TermsAndCondtionsSwitch");
                        host.StandardInput.WriteLine("Accept");
                    }
                    string line = null;
                    while (line == null || !line.StartsWith(page))
                        Assert.True(output.TryTake(out line, TimeSpan.FromSeconds(60)), $"No {page} within a minute.");
                }

                // The list fills as the scan finds the devices; an empty line prints what the page shows.
                var devices = new HashSet<string> { "Unitouch Lobby", "Unitouch Office", "Unitouch Studio" };
                var end = DateTime.UtcNow.AddSeconds(30);
                while (devices.Count > 0 && DateTime.UtcNow < end)
                {
                    host.StandardInput.WriteLine();
                    while (output.TryTake(out var shown, TimeSpan.FromSeconds(1)))
                        devices.RemoveWhere(shown.EndsWith);
                }
                Assert.Empty(devices);

                host.StandardInput.Close();
                Assert.True(host.WaitForExit(10000));
            }
            finally
            {
                if (!host.HasExited)
                    host.Kill();
                Directory.Delete(home, true);
            }
        }
    }
}
