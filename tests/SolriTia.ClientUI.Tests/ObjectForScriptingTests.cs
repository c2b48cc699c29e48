/*
 * Checks that the scripting bridge's shellExecute does not run a local executable. The test writes
 * a shell script that would create a marker file, passes the script's path to the bridge, waits,
 * and asserts that the marker never appears.
 */
using System.IO;
using System.Threading;
using ElreRia;
using VeldeVo;
using UpdateChecker.Tests;
using Xunit;

namespace SolriTia.ClientUI.Tests
{
    /// <summary>011's dotNetInterface bridge, as the item page's hyperlinks call it.</summary>
    [Collection("Machine")]
    public class ObjectForScriptingTests
    {
        public ObjectForScriptingTests(Machine machine) { }

        [Fact]
        public void AHyperlinkOpensOnlyAWebOrMailAddressNotALocalProgram()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string program = Path.Combine(folder, "program.sh"), ran = Path.Combine(folder, "ran");
            File.WriteAllText(program, "#!/bin/sh\ntouch '" + ran + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
            var bridge = new ObjectForScripting(new CADData(), new LibrarySettings(), new PropertyValues(), ConstsAndEnums.CADSoftware.Revit, 2024, new UserSettings());

            bridge.shellExecute(program);
            // The pause gives any process that was started time to create the marker before its
            // absence is checked.
            Thread.Sleep(1000);
            Assert.False(File.Exists(ran));
        }
    }
}
