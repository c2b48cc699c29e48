// Example program for the BricsCAD stand-in: plays the host's part, and for inserts the library window's
// (see LibraryWindow), and no more. It opens one drawing, loads the plug-in assembly, runs its
// IExtensionApplication.Initialize and the first Idle, lists the menus loaded, then runs the
// [CommandMethod] named on its command line, with the words after it as the answers to the command's
// prompts ("x,y,z" is a point), and lists the block references in the drawing. Each item after "--" is
// one insert request of the library window.
// Usage: BricsCADHost.exe <plug-in.dll> [<command> [<answer>...] [-- <item guid> <file>...]]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace BricsCADHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            Application.Version = Environment.GetEnvironmentVariable("BRICSCAD_VERSION") ?? "21.0";
            var doc = new Document(new Database());
            Application.DocumentManager.Add(doc);

            Assembly plugin = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            Type appType = plugin.GetExportedTypes().First(t => typeof(IExtensionApplication).IsAssignableFrom(t));
            var app = (IExtensionApplication)Activator.CreateInstance(appType);
            app.Initialize();
            Application.RaiseIdle();
            foreach (BricscadApp.MenuGroup group in ((BricscadApp.ComApplication)Application.AcadApplication).MenuGroups)
                Console.WriteLine("Menu loaded: " + group.MenuFileName);

            if (args.Length > 1)
            {
                int items = Array.IndexOf(args, "--");
                foreach (string answer in args.Skip(2).Take((items < 0 ? args.Length : items) - 2))
                {
                    double[] xyz = answer.Split(',').Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
                    doc.Editor.Input.Enqueue(xyz.Length == 3 && !xyz.Any(double.IsNaN) ? (object)new Point3d(xyz[0], xyz[1], xyz[2]) : answer);
                }
                MethodInfo command = plugin.GetExportedTypes().SelectMany(t => t.GetMethods())
                    .First(m => string.Equals(m.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName, args[1], StringComparison.OrdinalIgnoreCase));
                object target = command.IsStatic ? null : command.DeclaringType == appType ? app : Activator.CreateInstance(command.DeclaringType);
                Console.WriteLine("Command: " + args[1]);
                if (items < 0)
                    command.Invoke(target, null);
                else
                    LibraryWindow.Play(args.Skip(items + 1).ToArray(), () => command.Invoke(target, null));
            }

            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead))
                {
                    if (tr.GetObject(id, OpenMode.ForRead) is BlockReference reference)
                        Console.WriteLine("Block reference: " + ((BlockTableRecord)tr.GetObject(reference.BlockTableRecord, OpenMode.ForRead)).Name
                            + " at " + reference.Position.X + "," + reference.Position.Y + "," + reference.Position.Z
                            + ", XData: " + string.Join(", ", reference.XData?.Select(v => v.Value) ?? Enumerable.Empty<object>()));
                }
                tr.Commit();
            }

            app.Terminate();
            return 0;
        }
    }
}
