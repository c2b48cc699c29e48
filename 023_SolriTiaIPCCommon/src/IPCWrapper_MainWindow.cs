/*
 * Acts as the local proxy for a main window that runs in a separate server process identified by
 * AppId. Each setter, getter and method becomes a call through the IPCWrapper helpers that names
 * the remote type and member as a string, so no value is kept on this side. Calls in the other
 * direction arrive through Invoke, which maps the member name onto one of three events raised on
 * this object. The constructor records the newest wrapper in Instance. CloseLastInstance and
 * windowRunning act on the server process itself.
 */
using System;
using ElreRia;
using VeldeVo;

namespace SolriTia.IPCCommon
{
    public class IPCWrapper_MainWindow : IPCWrapper
    {
        /// <summary>
        /// Key under which IPCManager finds the server process; every remote call and every process
        /// check in this class passes it.
        /// </summary>
        public static string AppId = "MainWindow";
        /// <summary>
        /// Sent with each call as the target type; for this window it equals AppId, unlike the web
        /// library wrapper.
        /// </summary>
        public static string RemoteTypeName = "MainWindow";
        public static IPCWrapper_MainWindow Instance { get; private set; }

        public IPCWrapper_MainWindow()
        {
            // Each construction overwrites Instance, so when several wrappers are built only the
            // last one is reachable through it.
            IPCWrapper_MainWindow.Instance = this;
        }

        /// <summary>
        /// Write-only: the value is sent at once and cannot be read back here, and the member name
        /// string must match the remote property exactly.
        /// </summary>
        public ConstsAndEnums.CADSoftware CadSoftware { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "CadSoftware", new IPCValue(value)); } }

        public decimal SoftwareVersion { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "SoftwareVersion", new IPCValue(value)); } }

        public static string MainSupplierGUID
        {
            // Gives null both when no value comes back and when the reply is not a string, so
            // callers cannot tell a missing GUID from a reply of another type.
            get { IPCValue value = IPCWrapper.MakeCallNoArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "MainSupplierGUID", true).Value; if (value != null && value.IsString()) return value.AsString(); else return null; }
            set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "MainSupplierGUID", new IPCValue(value)); }
        }

        public static bool IsUpdatingFamily { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "IsUpdatingFamily", new IPCValue(value)); } }

        /// <summary>
        /// Only a reply that is a bool holding true gives true; a null reply or a reply of any
        /// other type reads as false.
        /// </summary>
        public bool Cancelled { get { IPCValue value = IPCWrapper.MakeCallNoArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "Cancelled", true).Value; return value != null && value.IsBool() && value.AsBool(); } }

        public string PreselectedItemGUID { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "PreselectedItemGUID", new IPCValue(value)); } }

        public string PreviousHtmlFile { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "PreviousHtmlFile", new IPCValue(value)); } }

        public PropertyValues UserEditedPropertyValues { set { IPCValue ipcValue = new IPCValue(value); IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "UserEditedPropertyValues", ipcValue); } }

        public CADData CadData { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "CadData", new IPCValue(value)); } }

        public string UserConfigurationToLoad { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "UserConfigurationToLoad", new IPCValue(value)); } }

        /// <summary>
        /// Static, so actions can be queued without holding an instance; the whole
        /// ActionInformation travels as one IPCValue.
        /// </summary>
        public static void EnqueueAction(ActionInformation ai) { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "EnqueueAction", new IPCValue(ai)); }

        public ElreRia.UITab OverrideOpenInUITab { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "OverrideOpenInUITab", new IPCValue(value)); } }

        public void Show() { IPCWrapper.MakeCallNoArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "Show"); }

        public static bool CloseLastInstance()
        {
            // The close call goes out while the process still runs, and only then is the process
            // stopped; true is returned whether or not a process was running.
            if (IPCManager.IsServerProcessRunning(IPCWrapper_MainWindow.AppId))
            {
                IPCWrapper.MakeCallNoArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "CloseLastInstance");
                IPCManager.StopServerProcess(IPCWrapper_MainWindow.AppId);
            }
            return true;
        }

        /// <summary>
        /// Checks the process state only, with no call to the remote window.
        /// </summary>
        public static bool windowRunning => IPCManager.IsServerProcessRunning(IPCWrapper_MainWindow.AppId);

        public static void UpdateExtensionCallData(string requestGUID, bool finished, string result)
        {
            // The order of the Push calls sets each argument's position in the call: GUID first,
            // then the finished flag, then the result.
            IPCValues args = new IPCValues().Push(requestGUID).Push(finished).Push(result);
            IPCWrapper.MakeCallManyArgs(IPCWrapper_MainWindow.AppId, RemoteTypeName, "UpdateExtensionCallData", args);
        }

        public bool updateMode { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "updateMode", new IPCValue(value)); } }

        public string updateAttachmentName { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "updateAttachmentName", new IPCValue(value)); } }

        public ConstsAndEnums.StructuralTypes RevitStructuralType { set { IPCWrapper.MakeCallOneArg(IPCWrapper_MainWindow.AppId, RemoteTypeName, "RevitStructuralType", new IPCValue(value)); } }

        public event EventHandler<InsertRequestEventArgs> OnInsertRequested;
        public event EventHandler<CADRequestEventArgs> OnCADEXtensionRequested;
        public event EventHandler<RestartUIEventArgs> OnRestartUI;

        /// <summary>
        /// Handles calls that come from the server process: the member name picks one event, and
        /// argument 0 is converted to that event's args type. Names are compared exactly and with
        /// case, any other name raises nothing, and an empty IPCResponse is returned in every case.
        /// </summary>
        public override IPCResponse Invoke(IPCCall call)
        {
            if (call.Member == "OnInsertRequested")
            {
                InsertRequestEventArgs e = call.Args.At(0).As<InsertRequestEventArgs>();
                // The null-conditional call skips the event when nothing is subscribed, so an
                // incoming call with no handler does nothing.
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
    }
}
