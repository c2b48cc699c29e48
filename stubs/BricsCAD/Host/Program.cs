// Example program for the BricsCAD stand-in: plays the host's part and no more. It opens one drawing,
// loads the plug-in assembly, runs its IExtensionApplication.Initialize and the first Idle, lists the
// menus loaded, then runs the [CommandMethod] named on its command line, with the words after it as the
// answers to the command's prompts.
// Usage: BricsCADHost.exe <plug-in.dll> [<command> [<answer>...]]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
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
                foreach (string answer in args.Skip(2))
                    doc.Editor.Input.Enqueue(answer);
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
