using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolriTia.ClientUI.Tests
{
    /// <summary>
    /// This machine as the client sees it: a private registry (MONO_REGISTRY_PATH) and AppData
    /// (XDG_CONFIG_HOME) under the test's folder, set before the first registry use; data_path,
    /// address_server and update_url point at a data folder and at the web service's replacement,
    /// started on a free port and serving Web. Every request the server logs is kept in Requests.
    /// </summary>
    public class Machine : IDisposable
    {
        static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(Machine).Assembly.CodeBase).LocalPath);
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ClientUITests_" + Guid.NewGuid().ToString("N"));
        public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
        public string Data { get { return Path.Combine(Root, "data"); } }
        public string Web { get { return Path.Combine(Root, "web"); } }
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
                key.SetValue("update_url", "http://127.0.0.1:" + port + "/");
            }
        }

        /// <summary>The requests logged since the last call ("GET /path?query status").</summary>
        public string[] TakeRequests()
        {
            Thread.Sleep(200); // the server logs a request after it has answered
            string line;
            var lines = new System.Collections.Generic.List<string>();
            while (Requests.TryDequeue(out line)) lines.Add(line);
            return lines.ToArray();
        }

        public void WriteWeb(string path, string content)
        {
            path = Path.Combine(Web, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition("Machine")]
    public class MachineCollection : ICollectionFixture<Machine> { }
}
