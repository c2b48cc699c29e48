// Example program for the Revit stand-in: plays the host's part and no more. It opens one empty project
// with a view and Revit's own Annotate tab, loads the add-in named by the manifest (SolriTia.addin) beside
// the plug-in assembly, runs its OnStartup, lists the ribbon it built, raises ApplicationInitialized, lists
// the ribbon's tabs and the Annotate tab's panels, raises Idling, then runs the
// command class named on its command line (on the elements given as ids after it, as the selection) and
// reports what the command left for the host: posted commands, a type to place, a message.
// Usage: RevitHost.exe <plug-in.dll> [<command class> [<element id>...]]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using AdWindows = Autodesk.Windows;

namespace RevitHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            var application = new Application(Environment.GetEnvironmentVariable("REVIT_VERSION") ?? "2023");
            var document = new Document(application, "Project1.rvt");
            document.ActiveView = new View(document) { Name = "Level 1" };
            application.ActiveDocument = document;
            var uiApplication = new UIApplication(application);
            var annotate = new AdWindows.RibbonTab { Id = "Annotate", Title = "Annotate" };
            annotate.Panels.Add(new AdWindows.RibbonPanel { Source = new AdWindows.RibbonPanelSource { Id = "detail_shr", Title = "Detail" } });
            AdWindows.ComponentManager.Ribbon.Tabs.Add(annotate);

            string pluginPath = Path.GetFullPath(args[0]);
            XElement addIn = XDocument.Load(Path.Combine(Path.GetDirectoryName(pluginPath), "SolriTia.addin")).Root.Element("AddIn");
            var controlled = new UIControlledApplication(uiApplication, new AddInId(new Guid(addIn.Element("AddInId").Value)));
            Assembly plugin = Assembly.LoadFrom(pluginPath);
            var app = (IExternalApplication)Activator.CreateInstance(plugin.GetType(addIn.Element("FullClassName").Value, true));

            Report("OnStartup", () => app.OnStartup(controlled));
            foreach (var tab in controlled.RibbonTabs)
                foreach (RibbonPanel panel in tab.Value)
                    Console.WriteLine("Ribbon: " + tab.Key + " / " + panel.Name + (panel.Visible ? "" : " (hidden)") + ": "
                        + string.Join(", ", panel.GetItems().Select(i => i.Name.Replace("\n", " ") + " -> " + (i as PushButton)?.ClassName)));
            Report("ApplicationInitialized", () => { controlled.ControlledApplication.RaiseApplicationInitialized(); return Result.Succeeded; });
            Console.WriteLine("Ribbon tabs: " + string.Join(", ", AdWindows.ComponentManager.Ribbon.Tabs.Select(t => t.Title)));
            foreach (AdWindows.RibbonPanel panel in annotate.Panels)
                Console.WriteLine("Ribbon: Annotate / " + panel.Source.Title + ": " + string.Join(", ", panel.Source.Items.Select(i => i.Text.Replace("\n", " "))));
            Report("Idling", () => { controlled.RaiseIdling(); return Result.Succeeded; });

            if (args.Length > 1)
            {
                uiApplication.ActiveUIDocument.Selection.SetElementIds(args.Skip(2).Select(a => new ElementId(int.Parse(a))).ToList());
                var command = (IExternalCommand)Activator.CreateInstance(plugin.GetType(args[1], true));
                string message = "";
                Report("Command " + args[1], () => command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()));
                if (message != "") Console.WriteLine("Message: " + message);
                foreach (RevitCommandId posted in uiApplication.PostedCommands) Console.WriteLine("Posted command: " + posted.Name);
                if (uiApplication.ActiveUIDocument.RequestedPlacement != null) Console.WriteLine("Type to place: " + uiApplication.ActiveUIDocument.RequestedPlacement.Name);
                Report("Idling", () => { controlled.RaiseIdling(); return Result.Succeeded; });
            }

            Report("OnShutdown", () => app.OnShutdown(controlled));
            return 0;
        }

        // The host reports an add-in's failure and goes on, as Revit does; under Mono the WPF parts fail here.
        static void Report(string step, Func<Result> run)
        {
            try
            {
                Console.WriteLine(step + ": " + run());
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine(step + " failed: " + inner.GetType().Name + ": " + inner.Message);
            }
        }
    }
}
