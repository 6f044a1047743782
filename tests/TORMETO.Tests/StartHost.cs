using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace TORMETO.Tests
{
    // The host started in a home (a new one unless given), with a deep link or none; disposing it ends it and drops the home.
    internal sealed class Host : IDisposable
    {
        private readonly Process _process;
        private readonly BlockingCollection<string> _output = new BlockingCollection<string>();
        private readonly string _home;

        private Host(string home, string uri)
        {
            _home = home;
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"));
            if (uri != null)
                start.ArgumentList.Add(uri);
            start.Environment["HOME"] = home;
            _process = Process.Start(start);
            _process.OutputDataReceived += (sender, e) => _output.Add(e.Data ?? "");
            _process.BeginOutputReadLine();
        }

        // A first start: the splash, the terms, accepted, then the drawer and the device list, in this order.
        public static Host Start(string uri = null)
        {
            var host = new Host(Path.Combine(Path.GetTempPath(), "tormeto-start-" + Guid.NewGuid().ToString("N")), uri);
            host.Expect("page: SplashPage", "page: TermsAndConditionsPage");
            host.Type("TermsAndCondtionsSwitch", "Accept");
            host.Expect("page: DrawerMenuPage", "page: AccessPointListPage");
            return host;
        }

        // Ends the program as the end of input does, and starts it again in the same home.
        public Host Restart()
        {
            _process.StandardInput.Close();
            Assert.True(_process.WaitForExit(10000));
            return new Host(_home, null);
        }

        public void Type(params string[] lines)
        {
            foreach (var line in lines)
                _process.StandardInput.WriteLine(line);
        }

        // Each output line that starts with one of these, in this order; other lines may come between them.
        public void Expect(params string[] starts)
        {
            foreach (var start in starts)
            {
                string line = null;
                while (line == null || !line.StartsWith(start))
                    Assert.True(_output.TryTake(out line, TimeSpan.FromSeconds(60)), $"No {start} within a minute.");
            }
        }

        public void Tap(string name, string shown)
        {
            Type(name);
            Expect(shown);
        }

        // What the shown page lists (an empty line prints it) comes to hold a line starting with each of these.
        public void See(params string[] starts)
        {
            var missing = new HashSet<string>(starts);
            for (var end = DateTime.UtcNow.AddSeconds(30); missing.Count > 0;)
            {
                Assert.True(DateTime.UtcNow < end, "Not shown: " + string.Join(", ", missing));
                Type("");
                while (_output.TryTake(out var line, 300))
                    missing.RemoveWhere(line.Trim().StartsWith);
            }
        }

        public void Connect(string name)
        {
            See("[AccessPointNameLabel] " + name);
            Tap(name, "popup: DeviceConnectionPopupPage");
            Tap("Connect", "page: DevicePage");
            See("[PageTitleText] " + name);
        }

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill();
            if (Directory.Exists(_home))
                Directory.Delete(_home, true);
        }
    }
}
