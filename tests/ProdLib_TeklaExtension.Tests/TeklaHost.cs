using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ElreRia;
using Microsoft.Win32;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProdLib_TeklaExtension.Tests
{
    /// <summary>
    /// The machine the program runs on: a private registry (MONO_REGISTRY_PATH) whose data_path
    /// points at a data folder, and a Tekla model folder.
    /// </summary>
    public class Machine : IDisposable
    {
        /// <summary>
        /// A new GUID for each Machine keeps runs out of each other's folders; Data and Model are
        /// derived from Root every time they are read.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "TeklaTests_" + Guid.NewGuid().ToString("N"));
        public string Data { get { return Path.Combine(Root, "data"); } }
        public string Model { get { return Path.Combine(Root, "model"); } }

        public Machine()
        {
            // This is set before Registry is first used below, so the key is written into a folder
            // under Root.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Directory.CreateDirectory(Data);
            Directory.CreateDirectory(Model);
            // The program finds its data folder through this data_path value under LocalMachine.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SolriTia\SolriTia"))
                key.SetValue("data_path", Data);
        }

        /// <summary>
        /// Removes the whole tree, including the registry folder, when the collection's tests are
        /// done.
        /// </summary>
        public void Dispose() { Directory.Delete(Root, true); }
    }

    [CollectionDefinition("Tekla")]
    public class TeklaCollection : ICollectionFixture<Machine> { }

    /// <summary>
    /// Plays Tekla Structures with a model open, and calls the handler the program joins to the
    /// library window's insert requests (Commands.window_OnInsertRequested) as the window does.
    /// </summary>
    [Collection("Tekla")]
    public abstract class TeklaSession
    {
        protected readonly Machine Machine;

        protected TeklaSession(Machine machine)
        {
            Machine = machine;
            TeklaStructuresHost.Running = true;
            TeklaStructuresHost.ModelPath = machine.Model;
            TeklaStructuresHost.ActiveDrawing = null;
            TeklaStructuresHost.Picks = new Queue<Point>();
            TeklaStructuresHost.DrawingPicks = new Queue<Tuple<Point, Tekla.Structures.Drawing.ViewBase>>();
            TeklaStructuresHost.ComponentItems = new List<ComponentItem>();
            TeklaStructuresHost.ProfileItems = new List<ProfileItem>();
            TeklaStructuresHost.Imports = new List<string>();
            TeklaStructuresHost.ModelObjects = new List<object>();
            TeklaStructuresHost.DrawingObjects = new List<object>();
            // Program._pluginType is static as well, and is put back to Drawing for each test.
            Program._pluginType = Program.TeklaPluginType.Drawing;
        }

        protected static void Insert(InsertRequestEventArgs e)
        {
            // Calls the handler that the window's insert event is joined to, with a null sender.
            Invoke("window_OnInsertRequested", e);
        }

        protected static void Invoke(string handler, EventArgs e)
        {
            try
            {
                // The handler is private and static, so reflection finds it by name, and it is
                // invoked with no instance, a null sender and the given arguments.
                typeof(Commands).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, e });
            }
            catch (TargetInvocationException ex)
            {
                // Unwraps the reflection wrapper so that a test sees, and can assert on, the
                // exception the handler itself threw.
                throw ex.InnerException;
            }
        }

        protected string NewFile(string name, string text)
        {
            // Each file gets its own GUID folder, so two files with the same name never overwrite
            // each other.
            string path = Path.Combine(Machine.Root, "files", Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        protected static PropertyValueInfo Property(string name, string value, string teklaName = null, string valueType = "valuetype_string")
        {
            // PropertyGUID is "g_" followed by the name; for example, Property("Width", "20") is
            // keyed "g_Width" by Properties below.
            return new PropertyValueInfo { PropertyGUID = "g_" + name, PropertyName = name, FinalValue = value, TeklaPropertyName = teklaName, ValueTypeGUID = valueType };
        }

        protected static Dictionary<string, PropertyValueInfo> Properties(params PropertyValueInfo[] values)
        {
            var result = new Dictionary<string, PropertyValueInfo>();
            foreach (PropertyValueInfo value in values)
                result.Add(value.PropertyGUID, value);
            return result;
        }
    }
}
