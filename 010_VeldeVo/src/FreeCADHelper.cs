using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace VeldeVo
{
    /// <summary>
    /// Runs a parametric DMD script (a FreeCAD Python script) with FreeCAD's command-line program and
    /// finds what it made. Everything of one script lies in DxfFolder under the script's name: the
    /// parameters of its last run (&lt;name&gt;.params, one "name=value" a line, outputs as "output...=value"),
    /// the DXF files it exported (&lt;name&gt;_*.dxf) and its preview images (&lt;name&gt;_*.png).
    /// </summary>
    public static class FreeCADHelper
    {
        /// <summary>The FreeCAD run in progress or last started; null before the first run.</summary>
        public static Process process;

        public static string DxfFolder
        {
            get
            {
                string folder = fixPath(Path.Combine(Path.GetTempPath(), "SolriTia", "FreeCAD"));
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string fixPath(string path)
        {
            return path.Replace('\\', '/');
        }

        private static string scriptName(string dmdfile)
        {
            return Path.GetFileNameWithoutExtension(dmdfile);
        }

        public static string getParamFilePath(string dmdfile)
        {
            return DxfFolder + "/" + scriptName(dmdfile) + ".params";
        }

        /// <summary>The script as FreeCAD runs it: a copy of the DMD file with a .py extension.</summary>
        public static string getPythonFileName(string dmdfile)
        {
            string pyfile = DxfFolder + "/" + scriptName(dmdfile) + ".py";
            File.Copy(dmdfile, pyfile, true);
            return pyfile;
        }

        private static List<string> readParams(string dmdfile)
        {
            string path = getParamFilePath(dmdfile);
            return File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Contains("=")).ToList() : null;
        }

        /// <summary>The parameters of the last run, or null when the script has not been run.</summary>
        public static List<string> getCurrentDxfProperties(string dmdfile)
        {
            return readParams(dmdfile)?.Where(l => !l.StartsWith("output")).ToList();
        }

        public static List<string> getCurrentDxfOutputs(string dmdfile)
        {
            return readParams(dmdfile)?.Where(l => l.StartsWith("output")).ToList() ?? new List<string>();
        }

        private static List<string> madeFiles(string dmdfile, string extension)
        {
            return Directory.GetFiles(DxfFolder, scriptName(dmdfile) + "_*" + extension).Select(fixPath).OrderBy(f => f).ToList();
        }

        public static List<string> getDxfFilePaths(string dmdfile)
        {
            return madeFiles(dmdfile, ".dxf").Where(f => !f.EndsWith("_THUMBNAIL.dxf")).ToList();
        }

        public static List<string> getExportFilePaths(string dmdfile)
        {
            return madeFiles(dmdfile, ".png");
        }

        /// <summary>The parameters as command-line arguments, each "name=value" quoted.</summary>
        public static string getPythonParamsFromStringList(List<string> parameters)
        {
            return string.Join(" ", parameters.Select(p => "\"" + p.Replace("\"", "") + "\""));
        }

        /// <summary>
        /// Starts FreeCADCmd on the script with the parameters, in workingFolder (DxfFolder when empty).
        /// The script writes its exports and its .params file into that folder.
        /// </summary>
        public static void runPY(string pyfile, string parameters, string workingFolder)
        {
            var info = new ProcessStartInfo("FreeCADCmd", "\"" + pyfile + "\" " + parameters)
            {
                WorkingDirectory = workingFolder == "" ? DxfFolder : workingFolder,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            try
            {
                process = Process.Start(info);
            }
            catch (Exception ex)
            {
                CommonHelpers.WriteLogLine("FreeCAD could not be started: " + ex.Message, true, "", false);
            }
        }

        /// <summary>The page template that shows an OBJ model with WebGL, beside this assembly.</summary>
        public static string getWebGLGeneratorFile()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(FreeCADHelper).Assembly.Location), "FreeCAD", "objToHtml.html");
        }

        /// <summary>Deletes what the runs of a DMD script left in DxfFolder.</summary>
        public static void cleanDMD(string dmdfile)
        {
            foreach (string file in Directory.GetFiles(DxfFolder, scriptName(dmdfile) + "*"))
                File.Delete(file);
        }
    }
}
