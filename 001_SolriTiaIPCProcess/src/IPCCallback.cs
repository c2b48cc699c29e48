/*
 * Forwards user actions from the hosted windows to the client process over the IPC channel, one
 * call per event. The constructor subscribes to whichever windows are non-null. Each handler wraps
 * the event args in an IPCValue, names the remote member after the event with an empty first
 * argument, and sends it. Insert and extension requests first bring the client window to the
 * foreground. Only the insert call is sent with the second Send argument set to true.
 */
using System;
using SolriTia.ClientUI;
using SolriTia.IPCCommon;
using SolriTia.WebLib;
using ElreRia;
using VeldeVo;

namespace SolriTia.IPCProcess
{
    class IPCCallback
    {
        IPCClientServer _clientServer = null;
        MainWindow _mainWindow = null;
        WebLibForm _webLibForm = null;
        IntPtr _clientWindowHwnd = IntPtr.Zero;

        /// <summary>
        /// Either window may be null and only non-null ones are subscribed; the restart event is
        /// wired for the main window only.
        /// </summary>
        public IPCCallback(IPCClientServer clientServer, MainWindow mainWindow, WebLibForm webLibForm, IntPtr clientWindowHwnd)
        {
            _clientServer = clientServer;
            _clientWindowHwnd = clientWindowHwnd;

            if (mainWindow != null)
            {
                _mainWindow = mainWindow;
                _mainWindow.OnInsertRequested += OnInsertRequested;
                _mainWindow.OnCADEXtensionRequested += OnCADEXtensionRequested;
                _mainWindow.OnRestartUI += OnRestartUI;
            }
            if (webLibForm != null)
            {
                _webLibForm = webLibForm;
                _webLibForm.OnInsertRequested += OnInsertRequested;
                _webLibForm.OnCADEXtensionRequested += OnCADEXtensionRequested;
            }
        }

        public void OnInsertRequested(object sender, InsertRequestEventArgs e)
        {
            // Focus moves to the client window before the call is sent, so it is already active
            // when it handles the insert.
            ProcessTools.SetForeground(_clientWindowHwnd);
            IPCCall call = new IPCCall(
                    "",
                    "OnInsertRequested",
                    new IPCValue(e));
            _clientServer.Send(call, true);
        }

        public void OnCADEXtensionRequested(object sender, CADRequestEventArgs e)
        {
            ProcessTools.SetForeground(_clientWindowHwnd);
            IPCCall call = new IPCCall(
                    "",
                    "OnCADEXtensionRequested",
                    new IPCValue(e));
            _clientServer.Send(call, false);
        }

        /// <summary>
        /// Unlike the other two handlers, this one leaves window focus unchanged.
        /// </summary>
        public void OnRestartUI(object sender, RestartUIEventArgs e)
        {
            IPCCall call = new IPCCall(
                    "",
                    "OnRestartUI",
                    new IPCValue(e));
            _clientServer.Send(call, false);
        }
    }
}
