/*
 * Runs the logging chain end to end against real processes. The Machine fixture is created once
 * for the whole class, because of IClassFixture, and redirects the registry and AppData into a
 * temporary folder before any Logger call. Each test rebuilds the log folder, points Addresses.xml
 * at a web service address, calls the Logger, and waits for the statistics program by scanning
 * /proc. It then checks what the service wrote to its received jsonl files, or which log files are
 * left. The first test starts the web service and Dispose kills it, so no server outlives its
 * test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Newtonsoft.Json;
using SolriTia.LogRequestModels;
using VeldeVo;
using Xunit;

namespace SolriTia.Logger.Tests
{
    /// <summary>
    /// The usage-log chain: 009 Logger writes numbered log files and starts SolriTia.Statistics.exe
    /// (012) from its own folder, which posts them to the web service's replacement and deletes what
    /// was sent. Mono keeps the registry under MONO_REGISTRY_PATH and AppData under XDG_CONFIG_HOME:
    /// both point into this test's folder, for this process and the programs it starts.
    /// </summary>
    public class Machine : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "LoggerTests_" + Guid.NewGuid().ToString("N"));
        public string Data { get { return Path.Combine(Root, "data"); } }
        /// <summary>
        /// This follows the XDG_CONFIG_HOME value set below; the assertions treat this folder as
        /// where the Logger keeps its numbered files.
        /// </summary>
        public string LogFolder { get { return Path.Combine(Root, "appdata", "SolriTia", "SolriTia", "logs"); } }

        public Machine()
        {
            // These are set on this process before any registry or AppData access, and programs
            // started later inherit them.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "appdata"));
            Directory.CreateDirectory(Data);
            // The tests put Addresses.xml into this data folder, so this value is how it is found.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SolriTia\SolriTia"))
                key.SetValue("data_path", Data);
        }

        public void Dispose() { Directory.Delete(Root, true); }
    }

    public class LogUploadTests : IClassFixture<Machine>, IDisposable
    {
        /// <summary>
        /// The web service and statistics executables are looked up beside the test assembly.
        /// </summary>
        static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(LogUploadTests).Assembly.CodeBase).LocalPath);
        readonly Machine _machine;
        readonly string _web;
        readonly string _dwg;
        Process _server;

        public LogUploadTests(Machine machine)
        {
            _machine = machine;
            // Each test gets its own service folder, passed as the service's second argument;
            // Received reads received/<name>.jsonl from it.
            _web = Path.Combine(machine.Root, "web" + Guid.NewGuid().ToString("N"));
            _dwg = Path.Combine(machine.Root, "model.dwg");
            // Only this file's extension shows up in the checked logs, as ".dwg".
            File.WriteAllText(_dwg, "");
            // Dispose deletes this folder, so each test recreates it.
            Directory.CreateDirectory(machine.LogFolder);
        }

        public void Dispose()
        {
            if (_server != null) { _server.Kill(); _server.WaitForExit(); }
            Directory.Delete(_machine.LogFolder, true);
        }

        [Fact]
        public void LoggedInsertsAndMaterialsReachTheServerAndTheFilesAreDeleted()
        {
            int port = FreePort();
            // Output is redirected so the next line can block until the service prints its first
            // line, before anything is requested from it.
            _server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "SolriTia.WebService.exe") + "\" " + port + " \"" + _web + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            _server.StandardOutput.ReadLine(); // "Listening on …"
            new WebClient().DownloadFile("http://127.0.0.1:" + port + "/Addresses.xml", Path.Combine(_machine.Data, "Addresses.xml"));
            // The local user (003 UserManagerHelpers.GetCurrentUser) whose e-mail goes with the logs.
            File.WriteAllText(Path.Combine(_machine.LogFolder, "..", "UserData.xml"),
                "<UserDatabase><CurrentUser><UserGUID>u1</UserGUID></CurrentUser><Users><GUID>u1</GUID><Email>tester@users.example</Email></Users></UserDatabase>");

            // Waiting after the link makes it a separate upload, so Received("Logs") holds two
            // entries: items[0] is the link and items[1] the inserts.
            Logger.LogLink("https://www.example.com/product");
            WaitForStatistics();
            Logger.Log(new List<string> { "item1", "item2" }, "Revit 2024", _dwg, ConstsAndEnums.StructuralTypes.Beam);
            // The extension passed as "dwg" arrives with a dot, as ".dwg"; materials go to their
            // own logs_material_v2 file.
            Logger.LogMaterials(new List<string> { "mat1" }, null, "Revit 2024", "dwg");
            WaitForStatistics();

            // Successful posting deletes every log file.
            Assert.Empty(Directory.GetFiles(_machine.LogFolder));
            var items = Received("Logs");
            Assert.Equal(2, items.Length);
            Assert.Equal(new[] { "https://www.example.com/product;link;Link" }, items[0].LogsStrings);
            var inserts = items[1];
            Assert.Equal(new[] { "item1;.dwg;Insert", "item2;.dwg;Insert" }, inserts.LogsStrings);
            Assert.All(inserts.Logs, l => { Assert.Equal("Beam", l.StructType); Assert.Equal("Revit 2024", l.CadPlatform); Assert.Null(l.Extra); });
            Assert.Equal(SolriTiaVersion.GetVersionString(), inserts.Version);
            Assert.Equal("tester@users.example", inserts.Email);
            var material = Received("logs_material_v2").Single().Logs.Single();
            Assert.Equal(new[] { "mat1", ".dwg", "General", "Revit 2024", "Insert", "mat" },
                new[] { material.GUID, material.Extension, material.StructType, material.CadPlatform, material.TypeString, material.Extra });
        }

        [Fact]
        public void WithTheServerDownTheLogStaysAndAMalformedFileIsDropped()
        {
            // The LOGS address uses a port that was just freed, so posting is expected to fail.
            File.WriteAllText(Path.Combine(_machine.Data, "Addresses.xml"), "<addresses><LOGS>http://127.0.0.1:" + FreePort() + "</LOGS></addresses>");
            var malformed = Path.Combine(_machine.LogFolder, "LOG_ITEM500");
            File.WriteAllText(malformed, "item9;.dwg;General;Revit 2024;Inserted\n");

            Logger.Log("item1", _dwg);
            WaitForStatistics();

            Assert.False(File.Exists(malformed));
            // With no platform or type given, the stored line reads General and Unknown; Trim
            // drops the trailing newline.
            Assert.Equal("item1;.dwg;General;Unknown;Insert", File.ReadAllText(Directory.GetFiles(_machine.LogFolder).Single()).Trim());
        }

        LogContainer[] Received(string name)
        {
            // Each line is one JSON LogContainer per upload, in upload order.
            return File.ReadAllLines(Path.Combine(_web, "received", name + ".jsonl")).Select(JsonConvert.DeserializeObject<LogContainer>).ToArray();
        }

        static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is then released for the server to
            // bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // The logger does not wait for the programs it starts: wait until one has shown up and all have ended.
        static void WaitForStatistics()
        {
            var exe = Path.Combine(Dir, "SolriTia.Statistics.exe");
            // Linux only. Entries whose cmdline can't be read, such as ended processes or
            // non-process folders, count as not running.
            Func<bool> running = () => Directory.GetDirectories("/proc").Any(d => { try { return File.ReadAllText(d + "/cmdline").Contains(exe); } catch (Exception) { return false; } });
            // Waits up to 100 × 50 ms = 5 s for a start, then up to 600 × 50 ms = 30 s for an end;
            // neither loop asserts, so a timeout falls through to the checks.
            for (int i = 0; i < 100 && !running(); i++) Thread.Sleep(50);
            for (int i = 0; i < 600 && running(); i++) Thread.Sleep(50);
        }
    }
}
