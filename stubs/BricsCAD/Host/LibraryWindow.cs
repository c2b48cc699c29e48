// Example program for the BricsCAD stand-in: the library window's end of the pipe, which the example plays
// because SolriTia.IPCProcess.exe, a WPF program, does not run under Mono. It answers the plug-in's calls
// as that process's window does, and once the plug-in has shown it, sends one insert request per item given
// (its GUID and file, with the supplier the window was opened for), as the window's insert does. The host
// runs its message loop meanwhile, which hands the plug-in the requests.
using System;
using System.Threading;
using System.Windows.Threading;
using ElreRia;
using SolriTia.IPCCommon;

namespace BricsCADHost
{
    /// <summary>The window, as the IPC process hands it to its invoker: it keeps what the plug-in sets.</summary>
    public class MainWindow
    {
        public bool Shown;
        public string MainSupplierGUID { get; set; }
        public bool Cancelled { get; set; }
        public void Show() { Shown = true; }
    }

    static class LibraryWindow
    {
        /// <summary>Runs the command while the window plays on a thread of its own, then the host's message
        /// loop until the window's requests (item GUID, file, item GUID, file, ...) are handled.</summary>
        public static void Play(string[] items, Action command)
        {
            var loop = new DispatcherFrame();
            Dispatcher host = Dispatcher.CurrentDispatcher;
            new Thread(() =>
            {
                IPCServerProcess process = null;
                // Started by the command on the host's thread.
                while (process?.ServerPipe == null)
                {
                    Thread.Sleep(50);
                    try { process = IPCManager.GetServerProcess(IPCWrapper_MainWindow.AppId); } catch (Exception) { }
                }
                var window = new MainWindow();
                var invoker = new IPCGenericInvoker();
                invoker.Instances.Add(window);
                var pipes = new IPCClientServerNamedPipe(process.ServerPipe, process.ClientPipe);
                pipes.RunServer(invoker);
                while (!window.Shown)
                {
                    pipes.DispatchCall();
                    Thread.Sleep(25);
                }
                for (int i = 0; i + 1 < items.Length; i += 2)
                    pipes.Send(new IPCCall("", "OnInsertRequested", new IPCValue(new InsertRequestEventArgs { SupplierGUID = window.MainSupplierGUID, ItemGUID = items[i], FullFilename = items[i + 1] })), true);
                host.BeginInvoke(DispatcherPriority.Normal, new Action(() => loop.Continue = false));
            }) { IsBackground = true }.Start();

            command();
            if (IPCManager.GetServerProcess(IPCWrapper_MainWindow.AppId) != null)
                Dispatcher.PushFrame(loop);
        }
    }
}
