using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace UpdateChecker.Tests
{
    /// <summary>
    /// This machine as the programs and libraries under test see it. Mono keeps the registry under
    /// MONO_REGISTRY_PATH and AppData under XDG_CONFIG_HOME: both point into the test's folder, set
    /// before the first registry use, for this process and the programs it starts. data_path,
    /// address_server, downloads_server and update_url point at a data folder and at the web
    /// service's replacement, which serves Web.
    /// </summary>
    public class Machine : IDisposable
    {
        public static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(Machine).Assembly.CodeBase).LocalPath);
        public readonly string Root = Path.Combine(Path.GetTempPath(), "InstallTests_" + Guid.NewGuid().ToString("N"));
        public string Data { get { return Path.Combine(Root, "data"); } }
        public string Web { get { return Path.Combine(Root, "web"); } }
        public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
        readonly Process _server;

        public Machine()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "appdata"));
            Directory.CreateDirectory(Data);
            Directory.CreateDirectory(Web);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "SolriTia.WebService.exe") + "\" " + port + " \"" + Web + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            _server.StandardOutput.ReadLine(); // "Listening on …"
            new Thread(() => { string line; while ((line = _server.StandardOutput.ReadLine()) != null) Requests.Enqueue(line); }) { IsBackground = true }.Start();
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SolriTia\SolriTia"))
            {
                key.SetValue("data_path", Data);
                key.SetValue("address_server", "http://127.0.0.1:" + port);
                key.SetValue("downloads_server", "http://127.0.0.1:" + port);
                key.SetValue("update_url", "http://127.0.0.1:" + port + "/");
            }
        }

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(Root, true);
        }

        /// <summary>The requests the server answered since the last call ("GET /path?query status").</summary>
        public string[] TakeRequests()
        {
            Thread.Sleep(200); // the server logs a request after it has answered
            string line;
            var lines = new System.Collections.Generic.List<string>();
            while (Requests.TryDequeue(out line)) lines.Add(line);
            return lines.ToArray();
        }

        /// <summary>
        /// Runs the program from this folder and returns what it prints; the requests the server
        /// answered meanwhile are in requests.
        /// </summary>
        public string Run(string program, string arguments, out string requests, string home = null)
        {
            TakeRequests();
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, program) + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            if (home != null) info.EnvironmentVariables["HOME"] = home;
            var p = Process.Start(info);
            string output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(120000));
            requests = string.Join("\n", TakeRequests());
            return output;
        }

        public void WriteFile(string path, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }
    }
}
