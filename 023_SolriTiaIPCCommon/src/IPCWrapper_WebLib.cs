/*
 * Proxies the web library form that runs in its own server process: CadSoftware, EnqueueAction,
 * Show and Hide become named remote calls, and calls from that process come back through Invoke as
 * three events. It differs from the main window wrapper in its remote type name and in the
 * form-level member names it uses to show, hide and close.
 */
using ElreRia;
using VeldeVo;
using System;

namespace SolriTia.IPCCommon
{
    public class IPCWrapper_WebLib : IPCWrapper
    {
        public static string AppId = "WebLib";
        /// <summary>
        /// Here the type name differs from AppId: the process is looked up as WebLib, while calls
        /// target WebLibForm.
        /// </summary>
        public static string RemoteTypeName = "WebLibForm";
        public static IPCWrapper_WebLib Instance { get; private set; }

        public IPCWrapper_WebLib()
        {
            IPCWrapper_WebLib.Instance = this;
        }

        public ConstsAndEnums.CADSoftware CadSoftware { set { IPCWrapper.MakeCallOneArg(IPCWrapper_WebLib.AppId, RemoteTypeName, "CadSoftware", new IPCValue(value)); } }

        public static void EnqueueAction(ActionInformation ai) { IPCWrapper.MakeCallOneArg(IPCWrapper_WebLib.AppId, RemoteTypeName, "EnqueueAction", new IPCValue(ai)); }

        public event EventHandler<InsertRequestEventArgs> OnInsertRequested;
        public event EventHandler<CADRequestEventArgs> OnCADEXtensionRequested;
        public event EventHandler<RestartUIEventArgs> OnRestartUI;

        /// <summary>
        /// Same dispatch as the main window wrapper: the exact member name picks the event,
        /// argument 0 becomes its args, unknown names raise nothing, and an empty response is
        /// returned each time.
        /// </summary>
        public override IPCResponse Invoke(IPCCall call)
        {
            if (call.Member == "OnInsertRequested")
            {
                InsertRequestEventArgs e = call.Args.At(0).As<InsertRequestEventArgs>();
                OnInsertRequested?.Invoke(this, e);
            }
            else if (call.Member == "OnCADEXtensionRequested")
            {
                CADRequestEventArgs e = call.Args.At(0).As<CADRequestEventArgs>();
                OnCADEXtensionRequested?.Invoke(this, e);
            }
            else if (call.Member == "OnRestartUI")
            {
                RestartUIEventArgs e = call.Args.At(0).As<RestartUIEventArgs>();
                OnRestartUI?.Invoke(this, e);
            }
            return new IPCResponse();
        }

        /// <summary>
        /// The remote member names carry a WebLib suffix, unlike the plain Show sent by the main
        /// window wrapper.
        /// </summary>
        public void Show() { IPCWrapper.MakeCallNoArg(IPCWrapper_WebLib.AppId, RemoteTypeName, "ShowWebLib"); }

        public void Hide() { IPCWrapper.MakeCallNoArg(IPCWrapper_WebLib.AppId, RemoteTypeName, "HideWebLib"); }

        public static bool CloseLastInstance()
        {
            // The close call is sent before the process is stopped, and true is returned even when
            // no process was running.
            if (IPCManager.IsServerProcessRunning(IPCWrapper_WebLib.AppId))
            {
                // The web window closes as a form does (WebLibForm has no CloseLastInstance).
                IPCWrapper.MakeCallNoArg(IPCWrapper_WebLib.AppId, RemoteTypeName, "Close");
                IPCManager.StopServerProcess(IPCWrapper_WebLib.AppId);
            }
            return true;
        }
    }
}
