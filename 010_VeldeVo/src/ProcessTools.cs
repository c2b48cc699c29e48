using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace VeldeVo
{
    /// <summary>
    /// Windows of other processes (user32): finds a process's main window, docks it into a host
    /// window, shows, hides and brings it to the front, and sends it window messages.
    /// </summary>
    public static class ProcessTools
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindowNative(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessageNative(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        /// <summary>
        /// Makes child a child window of parent; IntPtr.Zero as parent makes it a top-level window again.
        /// </summary>
        public static IntPtr SetParentWindow(IntPtr child, IntPtr parent)
        {
            return SetParent(child, parent);
        }

        public static bool SetForeground(IntPtr hWnd)
        {
            return SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// nCmdShow as in user32 ShowWindow: 0 hides, 4 shows without activating.
        /// </summary>
        public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
        {
            return ShowWindowNative(hWnd, nCmdShow);
        }

        /// <summary>
        /// Sends a window message and waits until the window has handled it. A process without a
        /// window (handle zero) gets no message.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam)
        {
            if (hWnd == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }
            return SendMessageNative(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam));
        }

        /// <summary>
        /// Waits up to timeoutMilliseconds for the process to show its main window; IntPtr.Zero
        /// when it has none by then or does not run.
        /// </summary>
        public static IntPtr GetWindowHandleFromProcessId(int processId, int timeoutMilliseconds)
        {
            return WaitForMainWindow(() =>
            {
                try
                {
                    return new[] { Process.GetProcessById(processId) };
                }
                catch (ArgumentException)
                {
                    return new Process[0];
                }
            }, timeoutMilliseconds);
        }

        /// <summary>
        /// As GetWindowHandleFromProcessId, for the first process of that name (without ".exe")
        /// that has a main window.
        /// </summary>
        public static IntPtr GetWindowHandleFromProcessName(string processName, int timeoutMilliseconds)
        {
            return WaitForMainWindow(() => Process.GetProcessesByName(processName), timeoutMilliseconds);
        }

        /// <summary>
        /// The first visible top-level window whose title contains text; IntPtr.Zero if none.
        /// </summary>
        public static IntPtr GetWindowHandleFromWindowTitleContains(string text)
        {
            IntPtr found = IntPtr.Zero;
            EnumWindows((hWnd, lParam) =>
            {
                StringBuilder title = new StringBuilder(512);
                GetWindowText(hWnd, title, title.Capacity);
                if (IsWindowVisible(hWnd) && title.ToString().Contains(text))
                {
                    found = hWnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            return found;
        }

        private static IntPtr WaitForMainWindow(Func<Process[]> getProcesses, int timeoutMilliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                foreach (Process process in getProcesses())
                {
                    process.Refresh();
                    if (!process.HasExited && process.MainWindowHandle != IntPtr.Zero)
                    {
                        return process.MainWindowHandle;
                    }
                }
                if (watch.ElapsedMilliseconds >= timeoutMilliseconds)
                {
                    return IntPtr.Zero;
                }
                Thread.Sleep(100);
            }
        }
    }
}
