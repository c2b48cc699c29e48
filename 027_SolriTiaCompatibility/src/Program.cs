/*
 * Parses command-line switches into the supplier-list mode, the standalone-launch mode and a CAD
 * platform, then checks the installed version and locates the standalone executable before doing
 * any work. Parsing sets the static fields cad and requiredVersion, and these must be set before
 * CheckRequirements runs. CheckRequirements may rewrite standalonefilepath, which LaunchStandAlone
 * then starts. The supplier list is printed as JSON or as a table, filtered by the chosen CAD
 * platform. The standalone program's output is relayed line by line to this console.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VeldeVo;
using ElreRia;
using System.IO;
using System.Reflection;
using static VeldeVo.ConstsAndEnums;
using System.Web.Script.Serialization;
using System.Diagnostics;
using System.Windows.Forms;

namespace SolriTia.Compatibility
{
    class Program
    {
        #region Fields
        public static string standalonefilepath1 = @"C:\Projects\trunk\ProdLib.StandAlone\bin\ProdLib.StandAlone.exe";
        public static string currentpath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
        /// <summary>
        /// Goes two directory levels up from the running assembly's folder, then into
        /// ProdLib.StandAlone\bin; CheckRequirements falls back to the assembly's own folder if
        /// nothing is there.
        /// </summary>
        public static string standalonefilepath = Directory.GetParent(Directory.GetParent(currentpath).ToString()).ToString()+"\\ProdLib.StandAlone\\bin\\SolriTia.StandAlone.exe";
        public static Version requiredVersion = new Version(0,0);
        /// <summary>
        /// Default platform; with requiredVersion at 0.0 the version check accepts any installed
        /// version unless /cad cads raises it.
        /// </summary>
        public static CADSoftware cad = CADSoftware.SketchUp;
        #endregion


        static void Main(string[] args)
        {
            string standaloneArgs = "";
            string toPass = "";
            bool callStandAlone = false;
            bool callSuppliers = false;
            bool includeNonInstalled = true;
            string outputFormat = "json";

            for (int i = 0; i < args.Length; i++)
            {
                // Tokens after /getsuppliers up to the next "/" switch are read as options:
                // "installed", "all", or else the output format. For example, "/getsuppliers
                // installed table" lists only installed suppliers as a table.
                if (args[i].ToLower()== "/getsuppliers")
                {
                    callSuppliers = true;
                    i++;
                    for (; i < args.Length && !args[i].StartsWith("/"); i++)
                    {
                        if (args[i].ToLower() == "installed")
                        {
                            includeNonInstalled = false;
                        }
                        else if (args[i].ToLower() == "all")
                        {
                            includeNonInstalled = true;
                        }
                        else
                        {
                            outputFormat = args[i];
                        }
                    }
                    // Steps back onto the last token it consumed, so the loop's i++ lands on the
                    // next switch rather than skipping it.
                    i--;
                }
                if (args[i].ToLower() == "/standalone")
                {
                    callStandAlone = true;
                    i++;
                    for (; i < args.Length && !args[i].StartsWith("/"); i++)
                    {
                        // Each token keeps a leading space, so "/standalone a b" builds " a b" for
                        // the child's command line.
                        standaloneArgs += " " + args[i];
                    }
                    i--;
                }
                if (args[i].ToLower() == "/cad")
                {
                    toPass = " " + args[i].ToLower();
                    i++;
                    if (i < args.Length && !args[i].StartsWith("/"))
                    {
                        // Only "cads" and "sketchup" are recognised; any other token after /cad is
                        // consumed and ignored, leaving cad unchanged and toPass as " /cad".
                        if (args[i].ToLower() == "cads")
                        {
                            cad = CADSoftware.CADS;
                            toPass += " " + args[i].ToLower();
                            requiredVersion = new Version("4.1.4.0");
                        }
                        if (args[i].ToLower() == "sketchup")
                        {
                            cad = CADSoftware.SketchUp;
                            toPass += " " + args[i].ToLower();
                            requiredVersion = new Version(0, 0);
                        }
                    }
                    else
                    {
                        // A bare /cad: steps back so that the switch after it is not skipped.
                        i--;
                    }
                }
            }
            // Runs after parsing because it compares against the requiredVersion chosen by /cad.
            if (CheckRequirements() == false)
                return;

            if (callSuppliers)
            {
                GetInstalledSuppliers(outputFormat, includeNonInstalled);
            }
            if (callStandAlone)
            {
                // The /cad switch is forwarded too; for example, "/standalone x /cad cads" passes
                // " x /cad cads".
                string arguments = standaloneArgs + toPass;
                LaunchStandAlone(arguments);
            }
        }

        private static void GetInstalledSuppliers(string outputType, bool includeNonInstalled=false)
        {
            string suppliersfilepath = Helpers.GetInstalledSuppliersDatasetPath();
            InstalledSuppliersDataset installedsuppliers = new InstalledSuppliersDataset();
            installedsuppliers.SafeReadXml(suppliersfilepath);

            string prodlibfilepath = Helpers.GetSolriTiaDatasetPath();
            SolriTiaDataset prodlib = new SolriTiaDataset();
            prodlib.SafeReadXml(prodlibfilepath);

            IEnumerable<SolriTiaDataset.SuppliersRow> suppliers;
            // "all" keeps every supplier whose CADPlatforms flags include cad. "installed"
            // inner-joins on GUID, so a GUID listed twice in the installed dataset yields that
            // supplier twice.
            if (includeNonInstalled)
            {
                 suppliers = from p in prodlib.Suppliers.Cast<SolriTiaDataset.SuppliersRow>()
                                  where ((CADSoftware)p.CADPlatforms).HasFlag(cad)
                                  select p;
            }
            else
            {
                suppliers = from s in installedsuppliers.InstalledSuppliers.Cast<InstalledSuppliersDataset.InstalledSuppliersRow>()
                            join p in prodlib.Suppliers.Cast<SolriTiaDataset.SuppliersRow>() on s.SupplierGUID equals p.GUID
                            where ((CADSoftware)p.CADPlatforms).HasFlag(cad)
                            select p;
            }


            // The query is deferred and runs when a branch enumerates it; a format other than
            // "json" or "table" prints nothing.
            if(outputType == "json")
            {
                List<object> suppliersInfo = new List<object>();
                foreach (SolriTiaDataset.SuppliersRow x in suppliers)
                {
                    string logobase64 = FileHelpers.ConvertFileToBase64String(Helpers.GetSupplierSmallLogoPath(x.GUID));
                    var retObj = new { Guid = x.GUID, Name = x.Name, Logo = logobase64 };
                    suppliersInfo.Add(retObj);
                }

                var serialized = new JavaScriptSerializer().Serialize(suppliersInfo);

                // The whole list is written on one line after a fixed key prefix, so a caller can
                // pick it out of the console output.
                Console.WriteLine("external_outputvalue_supplierlist=" + serialized);
            }
            if(outputType == "table")
            {
                Console.WriteLine("GUID\t\tName");
                foreach (SolriTiaDataset.SuppliersRow x in suppliers)
                {
                    Console.WriteLine(x.GUID + "\t\t" + x.Name);
                }
            }
        }

        private static void LaunchStandAlone(string arguments="")
        {
            string ProcessFileName = standalonefilepath;
            Process process = new Process { StartInfo = { FileName = ProcessFileName, Arguments = arguments, UseShellExecute = false, RedirectStandardOutput = true } };
            process.Start();

            // Relays the child's output until end of stream or a line "exit()", which is not
            // echoed.
            while (!process.StandardOutput.EndOfStream)
            {
                var line = process.StandardOutput.ReadLine();
                if (line == "exit()")
                    break;
                Console.WriteLine(line);

            }
            try
            {
                // Ends the child if it is still running after "exit()"; Kill throws if the process
                // has already exited, which the empty catch absorbs.
                process.Kill();
            }
            catch
            {

            }
        }
        public static bool CheckRequirements()
        {
            bool res = true;
            try
            {
                // If the version lookup throws, only a message is shown here, and the result is
                // left to the file check below.
                var prodlibVersion = SolriTiaVersion.GetVersion();
                if (prodlibVersion < requiredVersion)
                {
                    res = false;
                    MessageBox.Show("Update ProdLib to the required version " + requiredVersion.ToString() + ". Your current version is " + prodlibVersion.ToString());
                }
            }
            catch
            {
                MessageBox.Show("ProdLib not installed");
            }

            // This runs even for /getsuppliers alone, so a missing standalone executable also
            // stops the supplier listing.
            if(!File.Exists(standalonefilepath))
            {
                standalonefilepath = currentpath + "\\SolriTia.StandAlone.exe";
                if (!File.Exists(standalonefilepath))
                {
                    MessageBox.Show("Could not find " + standalonefilepath);
                    res = false;
                }
            }

            return res;
        }
    }
}
