/*
 * Turns usage events (inserted or copied items, materials and composites, links and dates) into
 * small log files in a log folder and starts a companion statistics executable to upload them. The
 * public Log methods build newline-separated records of semicolon-separated fields, or a
 * three-byte date, and hand them to LogAndUpload. LogAndUpload acts only when the executable sits
 * next to this assembly and the log folder exists or can be created. It appends to a fresh
 * numbered file from NextLogPath, then launches the executable. Static counters are shared across
 * all calls, with separate ones for the general and materials streams.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ElreRia;
using VeldeVo;
using SolriTia.LogRequestModels;

namespace SolriTia.Logger
{
    public class Logger
    {
        /// <summary>
        /// Wraps the single item in a list so it goes through the list overload's formatting and
        /// upload path.
        /// </summary>
        public static void Log(string item, string cadPlatform, string CADFileGUID, ConstsAndEnums.StructuralTypes structuralType = ConstsAndEnums.StructuralTypes.General, bool isElementCopied = false)
        {
            Log(new List<string>() { item }, cadPlatform, CADFileGUID, structuralType, isElementCopied);
        }

        public static void Log(string item, string CADFileGUID)
        {
            // The platform is recorded as "Unknown" and the record is always an insert of the
            // general structural type.
            Log(item, "Unknown", CADFileGUID, ConstsAndEnums.StructuralTypes.General);
        }

        public static void Log(IList<string> items, string cadPlatform, string file, ConstsAndEnums.StructuralTypes structuralType = ConstsAndEnums.StructuralTypes.General, bool isElementCopied = false)
        {
            // Exceptions raised anywhere in the body are caught and dropped, so a logging failure
            // does not reach the caller.
            try
            {
                if (items == null || items.Count == 0)
                {
                    return;
                }

                string fileExt = "";
                // The extension is recorded only when the path exists on disk; otherwise the
                // extension field stays empty.
                if (File.Exists(file))
                {
                    var FI = new FileInfo(file);
                    fileExt = FI.Extension;
                }


                string structType = structuralType.ToString();
                string objType = isElementCopied ? LogData.LogTypes.Copy.ToString() : LogData.LogTypes.Insert.ToString();
                var str = "";

                // Each item becomes one line "item;ext;structType;platform;Insert|Copy", for
                // example "abc;.dwg;General;Unknown;Insert".
                foreach (var item in items)
                {
                    str += item + ";" + fileExt + ";" + structType + ";" + cadPlatform + ";" + objType + "\n";
                }

                LogAndUpload(str, false);
            }
            catch (Exception) { }
        }


        public static void LogMaterials(List<string> materialGUIDs, List<string> compositeGUIDs, string cadPlatform, string fileExt, ConstsAndEnums.StructuralTypes structuralType = ConstsAndEnums.StructuralTypes.General, bool isElementCopied = false)
        {
            try
            {
                // Nothing is written unless at least one of the two lists is non-null and
                // non-empty.
                if ((materialGUIDs != null && materialGUIDs.Count > 0) || (compositeGUIDs != null && compositeGUIDs.Count > 0))
                {
                    // Adds a leading dot when it is missing, so "dwg" becomes ".dwg" and matches
                    // the extension format used by Log.
                    if (fileExt != null && fileExt.Length > 0 && fileExt.Substring(0, 1) != ".")
                    {
                        fileExt = "." + fileExt;
                    }
                    string structType = structuralType.ToString();
                    string objType = isElementCopied ? LogData.LogTypes.Copy.ToString() : LogData.LogTypes.Insert.ToString();
                    var str = "";

                    if (materialGUIDs != null)
                    {
                        foreach (var guid in materialGUIDs)
                        {
                            // Material lines end in ";mat" and composite lines in ";comp", which
                            // separates the two kinds in one materials log file.
                            str += guid + ";" + fileExt + ";" + structType + ";" + cadPlatform + ";" + objType + ";mat" + "\n";
                        }
                    }

                    if (compositeGUIDs != null)
                    {
                        foreach (var guid in compositeGUIDs)
                        {
                            str += guid + ";" + fileExt + ";" + structType + ";" + cadPlatform + ";" + objType + ";comp" + "\n";
                        }
                    }

                    // Passing true sends these records to the materials file series and starts the
                    // uploader with the "materials" argument.
                    LogAndUpload(str, true);
                }
            }
            catch (Exception) { }
        }

        public static void LogLink(string URL)
        {
            try
            {
                // The link record uses "link" in the extension position; structural type and platform stay empty.
                LogAndUpload(URL + ";link;;;" + LogData.LogTypes.Link.ToString() + "\n", false);
            }
            catch (Exception) { }
        }

        public static void LogDate(DateTime date)
        {
            try
            {
                // Counts whole days since DateTime.MinValue and writes them as three raw bytes
                // instead of text.
                LogAndUpload(ItB3((int)(date - DateTime.MinValue).TotalDays), false);
            }
            catch (Exception) { }
        }

        #region Log file headling

        /// <summary>
        /// Numbered suffixes run from 000 to 999, so each stream keeps at most this many distinct
        /// file names.
        /// </summary>
        private static int MAX_LOG_COUNTER = 1000;
        private static int _logCounter = 0;
        private static int _logMaterialsCounter = 0;

        /// <summary>
        /// Each try advances the stream's counter modulo 1000 and appends it as a three-digit
        /// suffix, returning the first name not yet on disk. Counters start at 0, so the first
        /// candidate is "001", and after 999 comes "000". If all 1000 names exist, the base name
        /// without a suffix is returned.
        /// </summary>
        private static string NextLogPath(bool materials)
        {
            string baseFile = Helpers.GetLogFolder() + @"\" + Helpers.GetLogFileNameBase(materials);
            for (int i = 0; i < MAX_LOG_COUNTER; i++)
            {
                string newFile;
                if (materials)
                {
                    _logMaterialsCounter = (_logMaterialsCounter + 1) % MAX_LOG_COUNTER;
                    newFile = baseFile + _logMaterialsCounter.ToString("000");
                }
                else
                {
                    _logCounter = (_logCounter + 1) % MAX_LOG_COUNTER;
                    newFile = baseFile + _logCounter.ToString("000");
                }

                if (!File.Exists(newFile))
                {
                    return newFile;
                }
            }

            return baseFile;
        }

        #endregion

        #region Log and upload log

        private static bool CanUpploadLogs()
        {
            // Uploading depends on the statistics executable sitting in the same directory as this
            // assembly.
            if (File.Exists(FileHelpers.PathCombine(AssemblyDirectory, "SolriTia.Statistics.exe")))
            {
                string folder = Helpers.GetLogFolder();
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                return Directory.Exists(folder);
            }

            return false;
        }

        private static void Uppload(bool materials)
        {
            // A null argument starts the uploader with no arguments for the general log stream.
            string arg = materials ? "materials" : null;
            String statistics = FileHelpers.PathCombine(AssemblyDirectory, "SolriTia.Statistics.exe");
            if (File.Exists(statistics))
            {
                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.CreateNoWindow = true;
                startInfo.FileName = statistics;
                startInfo.UseShellExecute = false;
                startInfo.Arguments = arg;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo = startInfo;
                // The process is started hidden and without waiting, so the caller is not blocked
                // while the upload runs.
                process.Start();
            }
        }

        static void LogAndUpload(string text, bool materials)
        {
            if (CanUpploadLogs())
            {
                // The file is written before the uploader starts, so the new log is already on
                // disk when the process runs.
                File.AppendAllText(NextLogPath(materials), text);
                Uppload(materials);
            }
        }

        static void LogAndUpload(byte[] bytes, bool materials)
        {
            if (CanUpploadLogs())
            {
                // FileMode.Append creates the file when it is absent, which is the usual case for
                // a path from NextLogPath.
                using (var stream = new FileStream(NextLogPath(materials), FileMode.Append))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                Uppload(materials);
            }
        }

        #endregion

        private static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI; converting it to a local path gives the assembly's
                // folder on disk.
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                return Path.GetDirectoryName(new Uri(codeBase).LocalPath);
            }
        }

        /// <summary>
        /// Packs the low 24 bits of the value into three bytes, least significant byte first, and
        /// drops higher bits. For example, 300 (0x012C) becomes {0x2C, 0x01, 0x00}.
        /// </summary>
        private static byte[] ItB3(int a)
        {
            var array = new byte[3];

            for (int i = 0; i < 3; i++)
            {
                for (int j = i * 8; j < (i + 1) * 8; j++)
                {
                    if ((a & (1 << j)) > 0)
                    {
                        array[i] |= (byte)(1 << (j - i * 8));
                    }
                }
            }

            return array;
        }

        /// <summary>
        /// Reverses ItB3: byte i supplies bits i*8 to i*8+7, so {0x2C, 0x01, 0x00} reads back as
        /// 300.
        /// </summary>
        private static int B3tI(byte[] b)
        {
            var num = 0;

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    var t = (b[i] & (1 << j));
                    if (t > 0)
                    {
                        num |= t << (i * 8);
                    }
                }
            }

            return num;
        }

    }

}
