using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace MideNex.Tests.Jobs
{
    /// <summary>
    /// Runs the program as the README says: the backend stand-in (stubs/Server, started fresh for each test class),
    /// and the app through examples/PhoneHost, fed a person's input lines. Each phone keeps its own data folder, so a
    /// second run on the same phone is a new start of the app.
    /// MIDENEX_TEST_HOST picks the loopback address (default 127.0.0.1).
    /// </summary>
    public sealed class Backend : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string Host = Environment.GetEnvironmentVariable("MIDENEX_TEST_HOST") ?? "127.0.0.1";
        private readonly Process _server;

        public Backend()
        {
            _server = Start(Built("stubs/Server", "Server.dll"), $"--urls http://{Host}:8243;http://{Host}:8443", null);
            _server.BeginOutputReadLine();
            for (var i = 0; i < 300 && !Listening(); i++) Thread.Sleep(100);
        }

        public string NewPhone() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "midenex-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>Starts the app on the phone with the given launch options and settings (NAME=value), types the lines and returns what it showed.</summary>
        public string Run(string phone, string input, string launchOptions = "", params string[] settings)
        {
            // A start that showed no screen at all (the process did not come up) is tried once more.
            for (var attempt = 0; ; attempt++)
            {
                var app = Start(Built("examples/PhoneHost", "PhoneHost.dll"), launchOptions, phone, settings);
                var errors = app.StandardError.ReadToEndAsync();
                app.StandardInput.Write(input.Replace("\r", "") + "\nquit\n");
                app.StandardInput.Close();
                var output = app.StandardOutput.ReadToEndAsync();
                if (!app.WaitForExit(180000)) app.Kill(true);
                if (output.Result.Contains("== ") || attempt == 1) return output.Result + errors.Result;
            }
        }

        public void Dispose()
        {
            try { _server.Kill(true); _server.WaitForExit(); } catch (InvalidOperationException) { }
        }

        private Process Start(string dll, string arguments, string phone, params string[] settings)
        {
            var info = new ProcessStartInfo("dotnet", $"\"{dll}\" {arguments}")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(dll)
            };
            info.Environment["MIDENEX_API_HOST"] = Host;
            if (phone != null) info.Environment["MIDENEX_DATA"] = phone;
            foreach (var setting in settings) info.Environment[setting.Split('=')[0]] = setting.Split('=', 2)[1];
            return Process.Start(info);
        }

        private bool Listening()
        {
            try { using var client = new TcpClient(Host, 8243); return true; }
            catch (SocketException) { return false; }
        }

        private static string Built(string project, string dll)
        {
            var configuration = AppContext.BaseDirectory.Contains($"{Path.DirectorySeparatorChar}Release{Path.DirectorySeparatorChar}") ? "Release" : "Debug";
            return Path.Combine(Root, project, "bin", configuration, "net10.0", dll);
        }

        private static string FindRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "MideNex.sln"))) folder = folder.Parent;
            return folder.FullName;
        }
    }

    public static class Screens
    {
        /// <summary>The screens shown after the last input line that holds the given text (e.g. "> do SubmitCommand").</summary>
        public static string After(this string output, string line)
        {
            var at = output.LastIndexOf(line, StringComparison.Ordinal);
            return at < 0 ? "" : output.Substring(at);
        }

        /// <summary>The view model on top after the given point: the first "== View (ViewModel)" line.</summary>
        public static string Top(this string output)
            => output.Split('\n').FirstOrDefault(l => l.StartsWith("== "))?.Split('(', ')').ElementAtOrDefault(1);
    }
}
