// Example program for the AutoCAD stand-in: plays the host's part and no more. It opens one drawing, loads
// the plug-in assembly, runs its IExtensionApplication.Initialize and the first Idle, lists the toolbar
// items the plug-in added, then runs the [CommandMethod] named on its command line, with the words after it
// as the answers to the command's prompts ("x,y,z" is a point). The toolbar is there only where WPF is
// (not under Mono).
// Usage: AutoCADHost.exe <plug-in.dll> [<command> [<answer>...]]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;

namespace AutoCADHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            Application.Version = new Version(Environment.GetEnvironmentVariable("AUTOCAD_VERSION") ?? "19.1");
            ComponentManager.ApplicationMenu = new ApplicationMenu();
            if (Type.GetType("System.Windows.Media.Imaging.BitmapImage, PresentationCore") != null)
                ComponentManager.QuickAccessToolBar = new QuickAccessToolBarSource();
            var doc = new Document(new Database(true, false));
            Application.DocumentManager.Add(doc);

            Assembly plugin = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            Type appType = plugin.GetExportedTypes().First(t => typeof(IExtensionApplication).IsAssignableFrom(t));
            var app = (IExtensionApplication)Activator.CreateInstance(appType);
            app.Initialize();
            Application.RaiseIdle();
            foreach (RibbonItem item in ComponentManager.QuickAccessToolBar?.Items ?? Enumerable.Empty<RibbonItem>())
            {
                Console.WriteLine("Toolbar item: " + item.Text);
                foreach (RibbonMenuItem menuItem in (item as RibbonMenuButton)?.Items.OfType<RibbonMenuItem>() ?? Enumerable.Empty<RibbonMenuItem>())
                    Console.WriteLine("  " + menuItem.Text + ": " + menuItem.CommandParameter);
            }

            if (args.Length > 1)
            {
                foreach (string answer in args.Skip(2))
                {
                    double[] xyz = answer.Split(',').Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
                    doc.Editor.Input.Enqueue(xyz.Length == 3 && !xyz.Any(double.IsNaN) ? (object)new Point3d(xyz[0], xyz[1], xyz[2]) : answer);
                }
                MethodInfo command = plugin.GetExportedTypes().SelectMany(t => t.GetMethods())
                    .First(m => string.Equals(m.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName, args[1], StringComparison.OrdinalIgnoreCase));
                object target = command.IsStatic ? null : command.DeclaringType == appType ? app : Activator.CreateInstance(command.DeclaringType);
                Console.WriteLine("Command: " + args[1]);
                command.Invoke(target, null);
            }

            app.Terminate();
            return 0;
        }
    }
}
