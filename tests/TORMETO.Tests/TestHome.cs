using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace TORMETO.Tests
{
    /// <summary>
    /// Gives the test run a home of its own, so the settings file, the database and the logs that the app keeps in
    /// MyDocuments are new for each run and never the user's.
    /// </summary>
    internal static class TestHome
    {
        [ModuleInitializer]
        internal static void Initialize()
        {
            var home = Path.Combine(Path.GetTempPath(), "tormeto-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }
}
