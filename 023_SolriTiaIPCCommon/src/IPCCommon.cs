/*
 * Carries method calls and property or field reads and writes between two processes as JSON lines
 * over a pair of named pipes. A caller wraps arguments in IPCValue and IPCValues inside an
 * IPCCall, and IPCClientServer.Send passes it to the named-pipe transport, which serializes it
 * through IPCSerialization and its IPCValueConverter. On the receiving side a long-running task
 * reads requests and queues them. A dispatcher timer on the thread that called RunServer dequeues
 * them and has an IPCGenericInvoker run them by reflection, keeping each result under the
 * request's GUID until the sender polls for it. IPCManager keeps one helper process and one
 * channel per application id, starting them through IPCServerProcess and stopping both on request.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.IO;
using System.Web.Script.Serialization;
using System.Diagnostics;
using System.Reflection;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Runtime.Remoting;
using System.IO.MemoryMappedFiles;
using System.Windows.Forms;

using VeldeVo;
using ElreRia;

namespace SolriTia.IPCCommon
{
    // Introducing own value type to be more proper in Pipe serialization/deserialization
    public class IPCValue
    {
        /// <summary>
        /// Wraps a single argument or result so IPCValueConverter can serialize it together with an
        /// optional type tag. The parameterless constructor below is what the deserializer uses.
        /// </summary>
        public IPCValue(object value)
        {
            Value = value;
        }

        public IPCValue()
        {
        }

        public bool IsString()
        {
            return Value is string;
        }

        public bool IsDouble()
        {
            return Value is double;
        }

        public bool IsLong()
        {
            // True only for a boxed Int32; a boxed Int64 gives false, even though AsLong returns a
            // long.
            return Value is System.Int32;
        }

        public bool IsBool()
        {
            return Value is bool;
        }

        public bool Is<T>()
        {
            return Value is T;
        }

        public string AsString()
        {
            // Returns null, rather than throwing, when Value is not a string.
            return Value as string;
        }

        public double AsDouble()
        {
            // Unboxing needs the exact boxed type, so a Value holding an int throws
            // InvalidCastException here instead of being widened to double.
            return (double)Value;
        }

        public long AsLong()
        {
            // Unboxes as Int32 and widens the result, so this works only when Value holds a boxed
            // int.
            return (System.Int32)Value;
        }

        public bool AsBool()
        {
            return (bool)Value;
        }

        public T As<T>()
        {
            // Direct cast: it unboxes or reference-casts and does no conversion, so T must match
            // the runtime type of Value.
            return (T)Value;
        }

        public object Value { get; set; }

        public object AsObject()
        {
            return Value;
        }
    }

    /// <summary>
    /// Ordered argument list of a call; the position of each entry must match the position of the
    /// target method's parameter.
    /// </summary>
    public class IPCValues
    {
        public IList<IPCValue> Values { get; set; } = new List<IPCValue>();

        public IPCValues()
        {
        }

        public int Count { get { return Values.Count; } }

        public IPCValue At(int i)
        {
            return Values[i];
        }

        /// <summary>
        /// Unwraps each IPCValue into a plain object array in the same order, in the form
        /// MethodInfo.Invoke takes; an empty list gives a zero-length array.
        /// </summary>
        public object[] ToArray()
        {
            object[] r = new object[Values.Count];
            for (int i = 0; i < Values.Count; i++)
            {
                r[i] = Values[i].AsObject();
            }
            return r;
        }

        /// <summary>
        /// Returns the same instance so calls can be chained, for example new
        /// IPCValues().Push(1).Push("a") gives Count 2.
        /// </summary>
        public IPCValues Push(object value)
        {
            Values.Add(new IPCValue(value));
            return this;
        }
    }

    /// <summary>
    /// Names the target of a remote call as strings only. IPCGenericInvoker resolves Type either
    /// through Type.GetType or by matching the short type name of a registered instance, and
    /// resolves Member as a method, property or field.
    /// </summary>
    public class IPCCall
    {
        /// <summary>
        /// A call with only two arguments binds to the two-parameter constructor below, so Args
        /// ends up null here only when null is passed explicitly.
        /// </summary>
        public IPCCall(string type, string member, IPCValues args = null)
        {
            Type = type;
            Member = member;
            Args = args;
        }

        public IPCCall(string type, string member, IPCValue arg)
        {
            Type = type;
            Member = member;
            // Stores the unwrapped object, so the argument is wrapped again inside the list rather
            // than sharing the caller's IPCValue.
            Args = new IPCValues().Push(arg.AsObject());
        }

        public IPCCall(string type, string member)
        {
            Type = type;
            Member = member;
            Args = new IPCValues();
        }

        /// <summary>
        /// Parameterless form used by the deserializer; it starts with an empty argument list,
        /// which the serialized data may then replace.
        /// </summary>
        public IPCCall()
        {
            Args = new IPCValues();
        }

        public string Type { get; set; }  // why String - to easily populate from other processes via pipe (HWND is null? while Assembly is the same)
        public string Member { get; set; }
        public IPCValues Args { get; set; }

        public override string ToString()
        {
            return "Type=" + Type + ", Member=" + Member + ", Args=" + Args?.ToString();
        }
    }

    // Responses are restricted to serializable (String, Double, Boolean, ...)
    public class IPCResponse
    {
        /// <summary>
        /// Only Failure is treated as an error; IPCClientServerNamedPipe.SendImpl throws with
        /// ErrorMessage for any status other than OK.
        /// </summary>
        public enum StatusCode { OK, Failure }

        public IPCResponse(object value)
        {
            Status = StatusCode.OK;
            Value = new IPCValue(value);
            ErrorMessage = "";
        }

        public IPCResponse(StatusCode status, object value, string errorMessage = "")
        {
            Status = status;
            Value = new IPCValue(value);
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Used by the deserializer; unlike the other constructors it leaves Value and ErrorMessage
        /// null.
        /// </summary>
        public IPCResponse()
        {
            Status = StatusCode.OK;
            Value = null;
            ErrorMessage = null;
        }

        public IPCValue Value { get; set; }
        public StatusCode Status { get; set; }
        public string ErrorMessage { get; set; }
    }

    // Restrict to values so they are serializable
    public class IPCRequest
    {
        /// <summary>
        /// Its combination with Call selects the kind of message. With a Call and no Guid it is
        /// fire-and-forget. With a Call and a Guid, the result is kept for later retrieval. With a
        /// Guid and no Call, it is a poll for a result that was kept earlier.
        /// </summary>
        public string Guid { get; set; }
        public IPCCall Call { get; set; }

        public override string ToString()
        {
            return "Guid=" + Guid + ", Call: " + Call?.ToString();
        }
    }

    // The object with method RunServer that receives requests from s client and DispatchCall method that performs the requested call.
    // You have to have a separate thread (task) calling DispatchCall and this should be the same thread (task) that initated all objects that are dealt through this object
    public abstract class IPCClientServer
    {
        /// <summary>
        /// Set while a receive loop is running; IsServerRunning reports on this field only, and the
        /// named-pipe subclass clears it when its loop ends.
        /// </summary>
        protected Task _server;

        protected abstract IPCResponse SendImpl(IPCRequest request);

        /// <summary>
        /// With waitForResponse false, returns null after one round trip and the result of the
        /// remote call is discarded. With true, it tags the request with a new GUID, sends it, then
        /// polls with GUID-only requests every 100 ms until the other side has a stored response.
        /// Between polls it dispatches calls queued for this side, so the remote process can call
        /// back into this one while it waits.
        /// </summary>
        public IPCResponse Send(IPCCall call, bool waitForResponse = false)
        {
            // C# locks are re-entrant on the same thread, so a call dispatched while polling may
            // itself call Send from this thread without blocking. Sends from other threads wait
            // until the whole exchange, including polling, is done.
            lock (_sendLocker)  // don't allow another send before new or old reverse response came (via another send)
            {
                try
                {
                    IPCResponse response = null;

                    IPCManager.WritePerfLog("IPC: Send: " + call.Member);
                    IPCRequest request = new IPCRequest() { Call = call };
                    if (waitForResponse)
                    {
                        request.Guid = ElreRia.Helpers.CreateGUID();     // it may take long time than Send will return and cause deadlock
                        // The reply to the request itself carries no result, because the receiving
                        // side only queues it and answers with an empty line.
                        SendImpl(request);
                        IPCRequest getResponse = new IPCRequest() { Guid = request.Guid };
                        do
                        {
                            response = SendImpl(getResponse);
                            if (response == null)
                            {
                                Thread.Sleep(100);  // wait 100 ms and try again while doing additional work
                                // Runs one queued incoming call on this thread; without it, a
                                // remote call that depends on a callback into this process would
                                // never finish.
                                DispatchCall();
                            }
                        } while (response == null);
                    }
                    else
                    {
                        SendImpl(request);
                    }
                    IPCManager.WritePerfLog("IPC: Send finished: " + call.Member);
                    return response;
                }
                catch(Exception e)
                {
                    IPCManager.WritePerfLog("IPC: Send thrown exception: " + call.Member + ": " + e.Message);
                    // A Failure status returned by SendImpl reaches this point as an exception,
                    // gets logged, and propagates to the caller.
                    throw e;
                }
            }
        }

        /// <summary>
        /// Serializes whole Send exchanges, so one connection never carries requests and polls from
        /// two senders interleaved.
        /// </summary>
        private readonly object _sendLocker = new object();

        protected abstract void ReceiveLoop(bool continueAfterError);

        private DispatcherTimer _dispatchTimer;

        private readonly object _requestsLocker = new object();
        /// <summary>
        /// Incoming calls filled by the receive task through OnReceive and drained one at a time by
        /// DispatchCall; _requestsLocker guards it between those threads.
        /// </summary>
        private Queue<IPCRequest> _requests = new Queue<IPCRequest>();

        private readonly object _responsesLocker = new object();
        /// <summary>
        /// Results of GUID-tagged calls waiting to be polled. _responsesGuids keeps their insertion
        /// order so the oldest can be dropped once there are more than _responsesHistoryMax
        /// entries.
        /// </summary>
        private Dictionary<string, IPCResponse> _responses = new Dictionary<string, IPCResponse>();
        private List<string> _responsesGuids = new List<string>();
        private int _responsesHistoryMax = 1000;

        public IPCClientServer()
        {
        }

        // RunServer receives and queues requests - to be used on both client and server
        public void RunServer(IPCGenericInvoker invoker, bool continueAfterError = false)
        {
            // The receive loop runs on its own long-running task, while the DispatcherTimer
            // belongs to the dispatcher of the calling thread. All invocations therefore happen on
            // the thread that called RunServer, which needs a running dispatcher for the timer to
            // tick.
            StopServer();
            _invoker = invoker;
            _server = Task.Factory.StartNew(() => { ReceiveLoop(continueAfterError); }, TaskCreationOptions.LongRunning);

            _dispatchTimer = new DispatcherTimer(DispatcherPriority.Send);
            // Polls the request queue every 25 ms and runs at most one call per tick.
            _dispatchTimer.Interval = TimeSpan.FromMilliseconds(25);
            _dispatchTimer.Tick += DispatchCallOnTimer;
            _dispatchTimer.Start();
        }

        public void StopServer()
        {
            if (_server != null)
            {
                // Only clears the field, so IsServerRunning turns false and a later RunServer can
                // start a new loop.
                _server = null;
            }
        }

        public bool IsServerRunning()
        {
            if (_server != null)
            {
                return true;
            }
            return false;
        }

        private IPCGenericInvoker _invoker;

        /// <summary>
        /// Runs on the receive task. Requests carrying a Call are only queued and get a null reply,
        /// so the transport writes an empty line back. GUID-only polls get the stored response if
        /// the call has finished, or null if it is still pending.
        /// </summary>
        protected IPCResponse OnReceive(IPCRequest request)
        {
            IPCResponse response;
            if (request.Call != null)
            {
                IPCManager.WritePerfLog("IPC: OnReceive: " + request.ToString());
                lock (_requestsLocker)
                {
                    _requests.Enqueue(request);
                }
                return null;
            }
            else
            {
                if (string.IsNullOrEmpty(request.Guid))
                {
                    throw new Exception("Empty guid in null Call request.");
                }
                lock (_responsesLocker)
                {
                    _responses.TryGetValue(request.Guid, out response);
                    if (response != null)
                    {
                        // Each response can be fetched once; a second poll with the same GUID
                        // returns null.
                        _responses.Remove(request.Guid);
                        _responsesGuids.Remove(request.Guid);
                    }
                }
                return response;
            }
        }

        // Must be simmilar to procedure in DispatchCall and ReceiveLoop
        public void DispatchCall()
        {
            // Takes at most one request per invocation, so a burst of N queued calls needs N timer
            // ticks or N polling rounds of Send.
            IPCRequest request = null;
            lock (_requestsLocker)
            {
                if (_requests.Count > 0)
                {
                    request = _requests.Dequeue();
                }
            }
            if (request != null)
            {
                if (request.Call == null)
                {
                    throw new Exception("Request with null Call queued.");
                }
                IPCManager.WritePerfLog("IPC: Invoke: " + request.Call.Member);
                IPCResponse response = null;
                try
                {
                    // The invoker is the one given to the latest RunServer call.
                    response = _invoker.Invoke(request.Call);
                }
                catch(Exception e)
                {
                    IPCManager.WritePerfLog("IPC: Invoke exception: " + request.Call.Member + ": " + e.Message);
                    System.Windows.Forms.MessageBox.Show(e.Message, "Operation failed");
                    // The exception from the call becomes a Failure response, so a waiting sender
                    // gets the message back as an exception of its own.
                    response = new IPCResponse(IPCResponse.StatusCode.Failure, null, e.Message);
                }
                if (!string.IsNullOrEmpty(request.Guid))
                {
                    lock (_responsesLocker)
                    {
                        _responsesGuids.Add(request.Guid);
                        // Dictionary.Add throws if the same GUID is already stored, so each GUID
                        // must be used for one call only.
                        _responses.Add(request.Guid, response);
                        // Trims from the oldest end: once a 1001st result is added, the first GUID
                        // in insertion order and its response are discarded, even if never polled.
                        while (_responsesGuids.Count > _responsesHistoryMax)
                        {
                            string guid = _responsesGuids.First();
                            _responsesGuids.RemoveAt(0);
                            _responses.Remove(guid);
                        }
                    }
                }
                IPCManager.WritePerfLog("IPC: Invoke finished: " + request.Call.Member);
            }
        }

        private void DispatchCallOnTimer(object source, EventArgs e)
        {
            DispatchCall();
        }
    }

    /// <summary>
    /// Resolves an IPCCall against static members of a type named in Call.Type or against the
    /// objects registered in Instances, and performs the first match it can.
    /// </summary>
    public class IPCGenericInvoker
    {
        public IList<object> Instances { get; } = new List<object>();

        public virtual IPCResponse Invoke(IPCCall call)
        {
            // Index -1 tries Type.GetType on the name with a null target, so only static members
            // can be reached. The indexes after it try each registered instance in order, with
            // that instance as the target.
            for (int i = -1; i < Instances.Count; i++)
            {
                object parent = null;
                Type type = null;
                if (i == -1)
                {
                    type = Type.GetType(call.Type);
                }
                else
                {
                    parent = Instances[i];
                    type = parent.GetType();
                }
                // Registered instances are matched by short Type.Name, so two instances whose
                // types share a name resolve to the first one in the list.
                if (type != null && (i == -1 || type.Name == call.Type))
                {
                    // Looks the method up by name alone, without parameter types; Type.GetMethod
                    // throws AmbiguousMatchException when the name is overloaded.
                    MethodInfo method = type.GetMethod(call.Member);
                    ParameterInfo[] methodParameters = null;
                    object[] args = null;
                    if (method != null)
                    {
                        methodParameters = method.GetParameters();
                        args = call.Args.ToArray();
                        // When a method is found but the argument count differs, this candidate is
                        // skipped without trying a property or field of the same name.
                        if (methodParameters.Length == args.Length)
                        {
                            int n = methodParameters.Length;
                            if (n > 0)
                            {
                                bool canCallNow = true;
                                object[] args2 = new object[n];
                                for (int j = 0; j < n && canCallNow; j++)
                                {
                                    args2[j] = Convert(args[j], methodParameters[j].ParameterType);

                                    // A converted argument that still cannot be assigned to its
                                    // parameter rejects this candidate and the search goes on to
                                    // the next one. A null argument is passed through as it is.
                                    if (args2[j] != null && !methodParameters[j].ParameterType.IsAssignableFrom(args2[j].GetType()))
                                    {
                                        canCallNow = false;
                                    }
                                }
                                if (canCallNow)
                                {
                                    return new IPCResponse(method.Invoke(parent, args2));
                                }
                            }
                            else
                            {
                                return new IPCResponse(method.Invoke(parent, null));
                            }
                        }
                    }
                    else
                    {
                        // Members that are not methods take zero arguments (read) or one argument
                        // (write); two or more arguments cannot match them.
                        if (call.Args.Count <= 1)
                        {
                            PropertyInfo propertyInfo = type.GetProperty(call.Member);
                            if (propertyInfo != null)
                            {
                                // A read-only property given a value falls through to the read
                                // branch and returns its current value without setting anything.
                                if (call.Args.Count > 0 && propertyInfo.CanWrite)
                                {
                                    var value = call.Args.At(0).AsObject();
                                    var value2 = Convert(value, propertyInfo.PropertyType);
                                    propertyInfo.SetValue(parent, value2);
                                    // Returns the value as it was received, not the converted
                                    // value that was assigned.
                                    return new IPCResponse(value);
                                }
                                else if (propertyInfo.CanRead)
                                {
                                    return new IPCResponse(propertyInfo.GetValue(parent));
                                }
                            }
                            FieldInfo field = type.GetField(call.Member);
                            if (field != null)
                            {
                                if (call.Args.Count > 0)
                                {
                                    var value = call.Args.At(0).AsObject();
                                    var value2 = Convert(value, field.FieldType);
                                    field.SetValue(parent, value2);
                                    return new IPCResponse(value);
                                }
                                else
                                {
                                    return new IPCResponse(field.GetValue(parent));
                                }
                            }
                        }
                    }
                }
            }
            // Reached when no candidate matched by name, argument count, type or member kind.
            return new IPCResponse(IPCResponse.StatusCode.Failure, null, "Could not invoke call: " + call.ToString());
        }

        /// <summary>
        /// Adapts a deserialized argument to a parameter type. For an enum it unboxes the source as
        /// Int32 and maps the number to the member with that value. For a Nullable&lt;T&gt; it
        /// converts to T, for example an int 5 going to a long? parameter becomes long 5. Any other
        /// IConvertible goes through Convert.ChangeType, so an int 5 for a double parameter becomes
        /// 5.0. Sources that are not IConvertible pass unchanged.
        /// </summary>
        private static object Convert(object source, Type destinationType)
        {
            if (source == null)
            {
                return null;
            }
            if (destinationType.IsEnum)
            {
                return System.Enum.ToObject(destinationType, (Int32)source);
            }
            if (destinationType.IsGenericType && destinationType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))  // e.g. source=long, destinationType=long?
            {
                destinationType = Nullable.GetUnderlyingType(destinationType);
            }
            if (source is IConvertible)
            {
                return System.Convert.ChangeType(source, destinationType);
            }
            else
            {
                return source;
            }
        }
    }

    // Client sends a IPCRequest to a NamedPipe and server replies with IPCResponse NamedPipe
    public class IPCClientServerNamedPipe : IPCClientServer
    {
        /// <summary>
        /// The local side connects as a pipe client to the pipe named clientPipe to send requests,
        /// and serves as a pipe server on serverPipe to receive them. IPCServerProcess.Start passes
        /// both names to the process it launches.
        /// </summary>
        private string _clientPipe;
        private NamedPipeClientStream _clientStream;
        private StreamWriter _clientWriter;
        private StreamReader _clientReader;

        private string _serverPipe;
        private NamedPipeServerStream _serverStream;
        private StreamReader _serverReader;
        private StreamWriter _serverWriter;

        public IPCClientServerNamedPipe(string clientPipe, string serverPipe)
        {
            _clientPipe = clientPipe;
            _serverPipe = serverPipe;
        }

        /// <summary>
        /// Writes one request as one line and reads exactly one line back, so each message must
        /// serialize to a single line. An empty reply, sent for a queued call or a poll whose
        /// result is not ready, or a closed pipe gives null.
        /// </summary>
        protected override IPCResponse SendImpl(IPCRequest request)
        {
            InitializeClient();

            string str = IPCSerialization.Serialize(request);
            _clientWriter.WriteLine(str);
            _clientWriter.Flush();

            string responseStr = _clientReader.ReadLine();  // returns null if NamedMemoryPipe closes
            if (string.IsNullOrEmpty(responseStr))
            {
                return null;
            }

            IPCResponse response = IPCSerialization.DeserializeResponse(responseStr);
            if (response == null)
            {
                return null;  // wait for response
            }
            if (response.Status != IPCResponse.StatusCode.OK)
            {
                // Turns a remote Failure into a local exception, with the remote message as its
                // text.
                throw new Exception(response.ErrorMessage);
            }
            return response;
        }

        private void InitializeClient()
        {
            if (_clientStream == null)
            {
                // Connect with no timeout blocks until the other process has created the pipe; the
                // connection is made on the first send and then reused.
                _clientStream = new NamedPipeClientStream(_clientPipe);
                _clientStream.Connect();
                _clientWriter = new StreamWriter(_clientStream);
                _clientReader = new StreamReader(_clientStream);
            }
        }

        /// <summary>
        /// Serves one client connection: for each line read it deserializes a request, lets
        /// OnReceive queue it or answer a poll, and writes exactly one reply line. When the client
        /// closes the pipe, ReadLine returns null and the loop ends.
        /// </summary>
        protected override void ReceiveLoop(bool continueAfterError)
        {
            InitializeServer();
            try
            {
                while (true)
                {
                    string requestStr = _serverReader.ReadLine();  // returns null if NamedMemoryPipe closes
                    if (requestStr == null)
                    {
                        break;  // exits the receiving loop and end the task
                    }

                    // Starts empty so that a queued call, or a failure, still produces an empty
                    // reply line and the sender's ReadLine does not block.
                    string responseStr = "";
                    try
                    {
                        IPCRequest request = IPCSerialization.DeserializeRequest(requestStr);
                        IPCResponse response = OnReceive(request);
                        if (response != null)   // sync
                        {
                            responseStr = IPCSerialization.Serialize(response);
                        }
                    }
                    catch (Exception e)
                    {
                        if (continueAfterError)
                        {
                            System.Windows.Forms.MessageBox.Show(e.Message, "Pipe receiving error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            // The finally block below still writes the reply line before this
                            // exception leaves the loop for the outer handler.
                            throw e;
                        }
                    }
                    finally
                    {
                        // Writing a reply for every request keeps requests and replies in strict
                        // alternation on the pipe.
                        try
                        {
                            _serverWriter.WriteLine(responseStr);
                            _serverWriter.Flush();
                        }
                        catch (Exception e)
                        {
                            if (continueAfterError)
                            {
                                System.Windows.Forms.MessageBox.Show(e.Message, "Pipe sending response error", MessageBoxButtons.OK, MessageBoxIcon.Error);  // don't stop Task
                            }
                            else
                            {
                                throw e;
                            }
                        }
                    }
                }
                // Clearing _server and the streams here lets IPCManager see the server as stopped
                // and call RunServer again, which creates a fresh pipe.
                FinilizeServer();
            }
            // If client ends the pipe is broken
            catch (Exception e)
            {
                FinilizeServer();
                CommonHelpers.WriteLogLine(e.Message, true);
                System.Windows.Forms.MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeServer()
        {
            if (_serverStream == null)
            {
                _serverStream = new NamedPipeServerStream(_serverPipe);
                // Blocks the receive task until the other process connects.
                _serverStream.WaitForConnection();
                _serverReader = new StreamReader(_serverStream);
                _serverWriter = new StreamWriter(_serverStream);
            }
        }

        /// <summary>
        /// Each disposal is wrapped separately so that one failing step does not keep the later
        /// ones from running.
        /// </summary>
        private void FinilizeServer()
        {
            _server = null;
            try
            {
                _serverReader.Dispose();
            }
            catch { }
            _serverReader = null;
            try
            {
                _serverWriter.Dispose();
            }
            catch { }
            _serverWriter = null;
            try
            {
                if (_serverStream.IsConnected)
                {
                    _serverStream.Disconnect();
                }
                _serverStream.Dispose();
            }
            catch { }
            _serverStream = null;
        }
    }

    /// <summary>
    /// Launches and tracks the helper process that is the other end of the pipes, identified only
    /// by its process id.
    /// </summary>
    public class IPCServerProcess
    {
        private const uint WM_SYSCOMMAND = 0x0112;
        private const int SC_CLOSE = 0xF060;

        // Use the same root folder as the .dll is in
        private string _exeFilePath = Path.Combine("SolriTia.IPCProcess", "bin", "SolriTia.IPCProcess.exe");
        /// <summary>
        /// Probes in order: next to the executing assembly by file name alone, then the relative
        /// project path four and then six folders up, then a fixed install folder. It throws if
        /// none of these files exists.
        /// </summary>
        public string ExeFilePath
        {
            get
            {
                string folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string exeFilePath = Path.Combine(folderPath, Path.GetFileName(_exeFilePath));
                if (File.Exists(exeFilePath))
                {
                    return exeFilePath;
                }
                exeFilePath = Path.Combine(folderPath, @"..\..\..\..\" + _exeFilePath);
                if (File.Exists(exeFilePath))
                {
                    return exeFilePath;
                }
                exeFilePath = Path.Combine(folderPath, @"..\..\..\..\..\..\" + _exeFilePath);
                if (File.Exists(exeFilePath))
                {
                    return exeFilePath;
                }
                exeFilePath = Path.Combine(folderPath, @"..\..\..\..\" + _exeFilePath);
                if (File.Exists(exeFilePath))
                {
                    return exeFilePath;
                }
                exeFilePath = Path.Combine("C:\\Program Files\\SolriTia\\SolriTia", Path.GetFileName(_exeFilePath));
                if (File.Exists(exeFilePath))
                {
                    return exeFilePath;
                }
                throw new Exception("Could not find file: " + Path.GetFileName(_exeFilePath));
            }
        }
        public int ProcessId { get; private set; }
        public string ClientPipe { get; private set; }
        public string ServerPipe { get; private set; }

        public bool IsRunning()
        {
            Process process = GetProcess();
            if (process != null)
            {
                return true;
            }
            return false;
        }

        public void Start(string applicationToStart)  // apps: MainWindow or WebLib
        {
            // The "N" format gives 32 hex digits without hyphens, so both pipe names share one
            // suffix that is unique to this launch.
            string guidPart = Guid.NewGuid().ToString("N");
            ClientPipe = "Client" + guidPart;
            ServerPipe = "Server" + guidPart;
            int processId = System.Diagnostics.Process.GetCurrentProcess().Id;
            // This is IntPtr.Zero unless IPCProcessTools.SetClientWindowHwnd was called
            // beforehand.
            Int64 hwnd = (Int64)IPCProcessTools.GetClientWindowHwnd();

            Process p = new Process();
            p.StartInfo.FileName = ExeFilePath;
            // Produces arguments such as /ClientPipe=Client<hex> /ServerPipe=Server<hex>
            // /ClientProcessId=1234 /ClientWindowHwnd=0 /App=WebLib.
            p.StartInfo.Arguments = "/ClientPipe=" + ClientPipe + " /ServerPipe=" + ServerPipe + " /ClientProcessId=" + processId + " /ClientWindowHwnd=" + hwnd + " /App=" + applicationToStart;
            p.StartInfo.UseShellExecute = true;
            p.Start();
            ProcessId = p.Id;
        }

        public void Stop()
        {
            Process process = GetProcess();
            if (process != null)
            {
                // Sends a close command to the main window first, then kills the process right
                // after, whether or not it closed.
                ProcessTools.SendMessage(process.MainWindowHandle, WM_SYSCOMMAND, SC_CLOSE, 0);  // close gently
                Kill(process);
                ProcessId = 0;
            }
        }

        public Process GetProcess()
        {
            // Resetting ProcessId to 0 once the process is gone lets later checks return null
            // without scanning the process list again.
            Process process = GetProcess(ProcessId);
            if (process == null)
            {
                ProcessId = 0;
            }
            return process;
        }

        public static Process GetProcess(int processId)
        {
            // A processId of 0 means no process is being tracked; the method then returns null
            // without scanning.
            if (processId != 0)
            {
                Process[] processes = Process.GetProcesses();
                foreach (Process p in processes)
                {
                    if (p.Id == processId)
                    {
                        // A process that exited still goes through Kill, whose exception is
                        // swallowed, and is reported as not found.
                        if (p.HasExited)
                        {
                            Kill(p);
                            return null;
                        }
                        return p;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Any exception from Kill or WaitForExit, for example when the process has already exited,
        /// is caught and ignored.
        /// </summary>
        public static void Kill(Process p)
        {
            try
            {
                p.Kill();
                p.WaitForExit();
            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }
    }

    public static class IPCProcessTools
    {
        /// <summary>
        /// Holds the window handle that Start passes to the helper process on its command line; it
        /// stays IntPtr.Zero until it is set.
        /// </summary>
        public static IntPtr GetClientWindowHwnd()
        {
            return _clientWindowHwnd;
        }

        public static void SetClientWindowHwnd(IntPtr hwnd)
        {
            _clientWindowHwnd = hwnd;
        }

        static IntPtr _clientWindowHwnd = IntPtr.Zero;
    }

    public class IPCSerialization
    {
        /// <summary>
        /// One serializer shared by all messages in the process, created on first use by
        /// Serializer.
        /// </summary>
        private static JavaScriptSerializer _serializer;

        public static JavaScriptSerializer Serializer()
        {
            if (_serializer == null)
            {
                _serializer = new JavaScriptSerializer();
                // Raises the serializer's length limit to the largest int, so large payloads do
                // not make Serialize or Deserialize throw.
                _serializer.MaxJsonLength = int.MaxValue;  // avoid exception if string is too long
                List<JavaScriptConverter> converters = new List<JavaScriptConverter>()
                {
                    new IPCValueConverter(),
                };
                _serializer.RegisterConverters(converters);
            }
            return _serializer;
        }

        // Request serialization
        public static string Serialize(IPCRequest request)
        {
            // Call arguments go through IPCValueConverter, because IPCValue is its supported type.
            return Serializer().Serialize(request);
        }

        public static IPCRequest DeserializeRequest(string str)
        {
            // Returns null if the text does not deserialize to an IPCRequest.
            return Serializer().Deserialize(str, typeof(IPCRequest)) as IPCRequest;
        }

        // Response serialization
        public static string Serialize(IPCResponse response)
        {
            return Serializer().Serialize(response);
        }

        public static IPCResponse DeserializeResponse(string str)
        {
            // Returns null if the text does not deserialize to an IPCResponse.
            return Serializer().Deserialize(str, typeof(IPCResponse)) as IPCResponse;
        }
    }

    // Converter that packs inner typed vaue as a string and type name then deserializes using that type name
    // It makes typed serialization within gneneric JavaScriptSerializer
    public class IPCValueConverter : JavaScriptConverter
    {
        /// <summary>
        /// The only types whose name is stored with a value and that are rebuilt as that type. The
        /// lookup is by exact runtime type, so a subclass that is not listed is sent without its
        /// name.
        /// </summary>
        static ISet<Type> StrongTypes = new HashSet<Type>
        {
            typeof(CADData), typeof(UITab),
            typeof(InsertRequestEventArgs), typeof(CADRequestEventArgs), typeof(RestartUIEventArgs), typeof(EventArgs),
            typeof(ActionInformation), typeof(ExtensionCallData), typeof(PropertyValues) // both directions
        };

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                // Registering only IPCValue means that every other type goes through the
                // serializer's default handling.
                return new List<Type> { typeof(IPCValue) };
            }
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();

            // Inject my type, so I can retrive it back in Deserialize below by calling boundSerializer.ConvertToType(type1, dictionary["Type"])
            if (obj is IPCValue)
            {
                IPCValue me = obj as IPCValue;
                // The inner value is serialized to its own JSON text and stored as a string. For
                // example IPCValue(3.5) becomes {"Value":"3.5"}, and IPCValue("a") stores the
                // quoted text "a" as the string.
                dictionary["Value"] = serializer.Serialize(me.Value);
                if (me.Value != null)
                {
                    Type type = me.Value.GetType();
                    if (StrongTypes.Contains(type))  // store only what can be deserialized correctly (JavaScriptSerializer is non-standard), otherwide return B=[{K=1,V=2}] instead of B=[K=1,V=2] which works
                    {
                        // Stores the short type name, which Deserialize matches against the same
                        // set; for example a CADData value adds "Type":"CADData".
                        dictionary["Type"] = type.Name;
                    }
                }
            }

            return dictionary;
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            IPCValue myType = new IPCValue();

            if (type == typeof(IPCValue))
            {
                Type type1 = null;
                // Without a known type name, type1 stays null and the nested text is read with no
                // target type.
                if (dictionary.ContainsKey("Type"))  // effeciently it should check it anywhere above call Deserialize, but does not do it as this is more general/library approach
                {
                    string typeName = dictionary["Type"] as string;
                    foreach (var t in StrongTypes)
                    {
                        if (t.Name == typeName)
                        {
                            type1 = t;
                            break;
                        }
                    }
                }

                // The nested JSON text written by Serialize; the cast requires Value to be a
                // string.
                string value = (string)dictionary["Value"];
                if (type1 == typeof(PropertyValues))
                {
                    // PropertyValues is read as a two-level string dictionary and copied entry by
                    // entry into a new instance; the cast below shows that PropertyValues is used
                    // as that dictionary type.
                    Dictionary<string, Dictionary<string, string>> value2 = serializer.Deserialize(value, typeof(Dictionary<string, Dictionary<string, string>>)) as Dictionary<string, Dictionary<string, string>>;
                    PropertyValues value3 = new PropertyValues();
                    foreach (KeyValuePair<string, Dictionary<string, string>> kvp in value2)
                    {
                        ((Dictionary<string, Dictionary<string, string>>)value3).Add(kvp.Key, kvp.Value);
                    }
                    myType.Value = value3;
                    return myType;
                }

                object obj1 = serializer.Deserialize(value, type1);
                myType.Value = obj1;
            }
            return myType;
        }
    }

    public static class IPCManager
    {
        /// <summary>
        /// Set after the first WritePerfLog, so the flag file is checked once per process; a file
        /// created later is not noticed.
        /// </summary>
        public static bool DoWriteIPCLog_Read = false; // needed to avoid each call File.Exists
        public static bool DoWritePerfLog = false;

        public static void WritePerfLog(string msg)
        {
            if (!DoWriteIPCLog_Read)
            {
                DoWriteIPCLog_Read = true;
                if (System.IO.File.Exists(FileHelpers.PathCombine(CommonHelpers.GetPublicDataFolderPath("SolriTia", "SolriTia"), "DoWriteIPCLog")))
                {
                    DoWritePerfLog = true;
                }
            }
            // Prefixes the process name and managed thread id, for example "(App/7) IPC: Send:
            // Foo", so that lines from both processes and from the receive task can be told apart.
            msg = "(" + System.Diagnostics.Process.GetCurrentProcess().ProcessName + "/" + Thread.CurrentThread.ManagedThreadId + ") " + msg;
            CommonHelpers.WriteLogLine(msg, true, "IPC", DoWritePerfLog);
        }

        private class RemoteApp
        {
            public IPCServerProcess _process;
            public IPCClientServer _clientServer;
        }

        /// <summary>
        /// One entry per application id, holding its helper process and the channel to it. Nothing
        /// here locks it, so it is meant for the thread that manages these processes.
        /// </summary>
        private static Dictionary<string, RemoteApp> _remoteApps = new Dictionary<string, RemoteApp>();

        /// <summary>
        /// With startIfNotRunning true, which is the default, the helper process and its receive
        /// loop are started or restarted before the channel is returned.
        /// </summary>
        public static IPCClientServer GetClientServer(string appId, bool startIfNotRunning = true)
        {
            if (startIfNotRunning)
            {
                StartServerProcess(appId);
            }
            RemoteApp remoteApp;
            if (_remoteApps.TryGetValue(appId, out remoteApp))
            {
                return remoteApp._clientServer;
            }
            return null;
        }

        public static bool IsServerProcessRunning(string appId)
        {
            RemoteApp remoteApp;
            if (_remoteApps.TryGetValue(appId, out remoteApp))
            {
                if (remoteApp._process != null && remoteApp._process.IsRunning())
                {
                    return true;
                }
            }
            return false;
        }

        public static void StartServerProcess(string appId)
        {
            // Creates the entry on first use, so a later StopServerProcess has something to
            // remove.
            if (!_remoteApps.ContainsKey(appId))
            {
                _remoteApps.Add(appId, new RemoteApp());
            }
            RemoteApp remoteApp = _remoteApps[appId];
            if (remoteApp._process == null)
            {
                remoteApp._process = new IPCServerProcess();
            }
            if (!remoteApp._process.IsRunning())
            {
                // A restarted process gets new pipe names, so the old channel is replaced rather
                // than reused.
                remoteApp._process.Start(appId);
                remoteApp._clientServer = new IPCClientServerNamedPipe(remoteApp._process.ClientPipe, remoteApp._process.ServerPipe);
            }
            // Restarts the receive loop when it ended, for example after the other side closed the
            // pipe. Only "WebLib" and "MainWindow" get an invoker; any other id has no receive
            // loop.
            if (!remoteApp._clientServer.IsServerRunning())
            {
                if(appId == "WebLib")
                {
                    remoteApp._clientServer.RunServer(IPCWrapper_WebLib.Instance);
                }
                else if(appId == "MainWindow")
                {
                    remoteApp._clientServer.RunServer(IPCWrapper_MainWindow.Instance);
                }
            }
        }

        public static void StopAllServerProcesses()
        {
            // Copies the keys first, because StopServerProcess removes entries and a Dictionary
            // throws if it changes while it is being enumerated.
            HashSet<string> keys = new HashSet<string>();
            foreach (KeyValuePair<string, RemoteApp> kvp in _remoteApps)
            {
                keys.Add(kvp.Key);
            }
            foreach (string key in keys)
            {
                StopServerProcess(key);
            }
        }

        public static void StopServerProcess(string appId)
        {
            RemoteApp remoteApp;
            if (_remoteApps.TryGetValue(appId, out remoteApp))
            {
                if (remoteApp._process != null)
                {
                    // Ends the process before the channel is dropped.
                    remoteApp._process.Stop();
                    remoteApp._process = null;

                    if (remoteApp._clientServer != null)
                    {
                        if (remoteApp._clientServer.IsServerRunning())
                        {
                            remoteApp._clientServer.StopServer();
                        }
                        remoteApp._clientServer = null;
                    }
                }
                // The entry is removed whether or not a process was attached.
                _remoteApps.Remove(appId);
            }
        }

        public static IPCServerProcess GetServerProcess(string appId)
        {
            RemoteApp remoteApp;
            if (_remoteApps.TryGetValue(appId, out remoteApp))
            {
                return remoteApp._process;
            }
            return null;
        }
    }

    /// <summary>
    /// Base for wrapper classes whose static helpers send calls to a named application. As an
    /// IPCGenericInvoker, it can also run calls that arrive from the other process.
    /// </summary>
    public class IPCWrapper : IPCGenericInvoker
    {
        // Helper static methods

        protected static IPCResponse MakeCallManyArgs(string appId, string remoteTypeName, string member, IPCValues values, bool waitForResponse = false)
        {
            // GetClientServer is called with its default of starting the helper process, so every
            // call first ensures that the process and its receive loop are up.
            IPCCall call = new IPCCall(remoteTypeName, member, values);
            return IPCManager.GetClientServer(appId).Send(call, waitForResponse);
        }

        protected static IPCResponse MakeCallOneArg(string appId, string remoteTypeName, string member, IPCValue value, bool waitForResponse = false)
        {
            IPCValues values = new IPCValues();
            // A null value sends a call with zero arguments, not a single null argument.
            if (value != null)
            {
                values.Push(value.AsObject());
            }
            return MakeCallManyArgs(appId, remoteTypeName, member, values, waitForResponse);
        }

        protected static IPCResponse MakeCallNoArg(string appId, string remoteTypeName, string member, bool waitForResponse = false)
        {
            return MakeCallManyArgs(appId, remoteTypeName, member, new IPCValues(), waitForResponse);
        }
    }
}
