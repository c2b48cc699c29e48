/*
 * Turns off parallel test execution for the whole assembly. It checks that log writing returns
 * while its file is locked, and that a boolean parameter is read both from a boxed true and from
 * the string "0".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32;
using VeldeVo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VeldeVo.Tests
{
    public class CommonHelpersTests
    {
        [Fact]
        public void WriteLogLineGivesUpWhileTheLogFileIsLocked()
        {
            // The test assembly keeps its own registry (mono.runsettings), where the data folder is set.
            string sData = Path.Combine(Path.GetTempPath(), "veldevo-log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sData);
            using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SolriTia\SolriTia"))
                oKey.SetValue("data_path", sData);

            // FileShare.None makes every other open of the file fail until this block ends. The
            // write must still finish within five seconds, so it cannot wait on the lock
            // indefinitely.
            using (new FileStream(Path.Combine(sData, "DebugLogLocked.txt"), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                Task oWrite = Task.Run(() => CommonHelpers.WriteLogLine("message", true, "Locked", true));
                Assert.True(oWrite.Wait(5000));
            }
        }

        [Fact]
        public void BoolParameterReadsABoxedTrueAndAnExplicitFalse()
        {
            Assert.True(CommonHelpers.GetParameter(new Dictionary<string, object> { { "Rounded", true } }, "Rounded", false));
            // "0" must read as false even though the default passed is true.
            Assert.False(CommonHelpers.GetParameter(new Dictionary<string, object> { { "Rounded", "0" } }, "Rounded", true));
        }
    }
}
