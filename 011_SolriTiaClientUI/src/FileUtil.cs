/*
 * Finds which processes have a file open, through Windows' Restart Manager called by P/Invoke.
 * WhoIsLocking opens a session, registers the one path, asks once for the list's size and again to
 * fill it, then turns each process id into a Process. A failing step leaves the list empty, and a
 * missing DLL or entry point gives an empty list too.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Which processes hold a file open, asked of Windows' Restart Manager. Where there is none (other
    /// systems) the list is empty.
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// These structs mirror the native layouts, so field order, types and buffer sizes must
        /// stay as they are.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct RM_UNIQUE_PROCESS
        {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string strAppName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string strServiceShortName;
            public int ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;
            [MarshalAs(UnmanagedType.Bool)] public bool bRestartable;
        }

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

        [DllImport("rstrtmgr.dll")]
        static extern int RmEndSession(uint pSessionHandle);

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        static extern int RmRegisterResources(uint pSessionHandle, uint nFiles, string[] rgsFilenames, uint nApplications, RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

        [DllImport("rstrtmgr.dll")]
        static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo, [In, Out] RM_PROCESS_INFO[] rgAffectedApps, ref uint lpdwRebootReasons);

        public static List<Process> WhoIsLocking(string path)
        {
            var processes = new List<Process>();
            try
            {
                // A new GUID string serves as session key, so calls at the same time do not share
                // a session.
                if (RmStartSession(out uint handle, 0, System.Guid.NewGuid().ToString()) != 0)
                    return processes;
                try
                {
                    uint needed, count = 0, reasons = 0;
                    if (RmRegisterResources(handle, 1, new[] { path }, 0, null, 0, null) != 0)
                        return processes;
                    // With no array and count 0 the call goes on only when it reports
                    // ERROR_MORE_DATA with the needed size; any other result ends with an empty
                    // list.
                    if (RmGetList(handle, out needed, ref count, null, ref reasons) != 234) // ERROR_MORE_DATA
                        return processes;
                    var infos = new RM_PROCESS_INFO[needed];
                    count = needed;
                    if (RmGetList(handle, out needed, ref count, infos, ref reasons) != 0)
                        return processes;
                    // The second call sets count to the number of entries it filled.
                    for (int i = 0; i < count; i++)
                    {
                        // A process that has exited since the list was taken makes GetProcessById
                        // throw ArgumentException and is skipped.
                        try { processes.Add(Process.GetProcessById(infos[i].Process.dwProcessId)); }
                        catch (System.ArgumentException) { }
                    }
                }
                finally
                {
                    // Runs even when a step returns early, so the session is always ended.
                    RmEndSession(handle);
                }
            }
            catch (System.DllNotFoundException) { }
            catch (System.EntryPointNotFoundException) { }
            return processes;
        }
    }
}
