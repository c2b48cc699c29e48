using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using ElreRia;
using Microsoft.Win32;
using SolriTia.IPCCommon;
using VeldeVo;
using Xunit;

namespace SolriTia.IPCCommon.Tests
{
    // The window object a child process registers with its invoker (as 001 registers its window).
    public class RemoteWindow
    {
        public ConstsAndEnums.CADSoftware CadSoftware { get; set; }

        public string Describe(string name, long count, bool finished)
        {
            return name + " x" + count + (finished ? " done" : "");
        }
    }

    /// <summary>
    /// The IPC channel between a CAD plug-in (host) and SolriTia.IPCProcess.exe (child). Mono keeps the
    /// registry under MONO_REGISTRY_PATH: it points into this test's folder, with the data folder
    /// (data_path) that the IPC log looks into.
    /// </summary>
    public class IPCTests : IDisposable
    {
        readonly string _root = Path.Combine(Path.GetTempPath(), "IPCTests_" + Guid.NewGuid().ToString("N"));

        public IPCTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            Directory.CreateDirectory(Path.Combine(_root, "data"));
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SolriTia\SolriTia"))
                key.SetValue("data_path", Path.Combine(_root, "data"));
        }

        public void Dispose() { Directory.Delete(_root, true); }

        // Each end runs on its own thread with its own dispatcher, as the host and the child process do
        // (Mono's Dispatcher.Run serves one thread only, so each pushes its own frame).
        static Thread StartEnd(Action start)
        {
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() => { start(); ready.Set(); Dispatcher.PushFrame(new DispatcherFrame()); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(ready.Wait(10000));
            return thread;
        }

        [Fact]
        public void HostAndChildExchangeCallsOverNamedPipes()
        {
            string guidPart = Guid.NewGuid().ToString("N");
            string clientPipe = "Client" + guidPart, serverPipe = "Server" + guidPart;

            // Host: the CAD plug-in's side (IPCManager.StartServerProcess); child: 001's side with the pipes swapped.
            var wrapper = new IPCWrapper_WebLib();
            InsertRequestEventArgs received = null;
            wrapper.OnInsertRequested += (sender, e) => received = e;
            IPCClientServer host = null, child = null;
            var window = new RemoteWindow();
            StartEnd(() => { host = new IPCClientServerNamedPipe(clientPipe, serverPipe); host.RunServer(wrapper); });
            StartEnd(() =>
            {
                var invoker = new IPCGenericInvoker();
                invoker.Instances.Add(window);
                child = new IPCClientServerNamedPipe(serverPipe, clientPipe);
                child.RunServer(invoker);
            });

            // A property set goes without waiting; the synchronous read after it is answered once it is done.
            host.Send(new IPCCall("RemoteWindow", "CadSoftware", new IPCValue(ConstsAndEnums.CADSoftware.Revit)));
            IPCResponse read = host.Send(new IPCCall("RemoteWindow", "CadSoftware"), true);
            Assert.Equal(ConstsAndEnums.CADSoftware.Revit, window.CadSoftware);
            Assert.Equal((long)ConstsAndEnums.CADSoftware.Revit, read.Value.AsLong());

            // A method call with a synchronous answer; the arguments are converted to the method's types.
            IPCResponse answer = host.Send(new IPCCall("RemoteWindow", "Describe", new IPCValues().Push("door").Push(3L).Push(true)), true);
            Assert.Equal("door x3 done", answer.Value.AsString());

            // The child calls back as 001's IPCCallback does; the host's wrapper raises the event.
            var args = new InsertRequestEventArgs { FullFilename = "/tmp/SolriTia/door.rfa", ItemGUID = "I1", TypeName = "Door 900", StructuralType = ConstsAndEnums.StructuralTypes.Wall };
            child.Send(new IPCCall("", "OnInsertRequested", new IPCValue(args)), true);
            Assert.NotNull(received);
            Assert.Equal("Door 900", received.TypeName);
            Assert.Equal("I1", received.ItemGUID);
            Assert.Equal("/tmp/SolriTia/door.rfa", received.FullFilename);
            Assert.Equal(ConstsAndEnums.StructuralTypes.Wall, received.StructuralType);
        }

        [Fact]
        public void ACallWithANullArgumentReachesTheMethod()
        {
            var invoker = new IPCGenericInvoker();
            invoker.Instances.Add(new RemoteWindow());

            // As UpdateExtensionCallData sends an extension's result, which may be null.
            IPCResponse answer = invoker.Invoke(new IPCCall("RemoteWindow", "Describe", new IPCValues().Push(null).Push(3L).Push(false)));

            Assert.Equal(IPCResponse.StatusCode.OK, answer.Status);
            Assert.Equal(" x3", answer.Value.AsString());
        }

        [Fact]
        public void ServerProcessStartsTheChildProgramAndStopsIt()
        {
            // The child program: SolriTia.IPCProcess.exe next to this library, here a script that notes its arguments.
            string folder = Path.GetDirectoryName(typeof(IPCServerProcess).Assembly.Location);
            string exe = Path.Combine(folder, "SolriTia.IPCProcess.exe");
            string argsFile = Path.Combine(folder, "child-args.txt");
            File.Delete(argsFile);
            File.WriteAllText(exe, "#!/bin/sh\necho \"$@\" > '" + argsFile + "'\nexec sleep 60\n");
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            try
            {
                var process = new IPCServerProcess();
                process.Start("WebLib");
                Assert.True(process.IsRunning());
                for (int i = 0; i < 100 && !File.Exists(argsFile); i++) Thread.Sleep(50);
                string args = File.ReadAllText(argsFile);
                Assert.Contains("/ClientPipe=" + process.ClientPipe + " /ServerPipe=" + process.ServerPipe, args);
                Assert.Contains("/App=WebLib", args);
                int id = process.ProcessId;

                process.Stop();
                Assert.Equal(0, process.ProcessId);
                Assert.False(process.IsRunning());
                Assert.Null(IPCServerProcess.GetProcess(id));
            }
            finally
            {
                File.Delete(exe);
                File.Delete(argsFile);
            }
        }
    }
}
