// Plain stand-in for CefSharp.WinForms.CefSettings, written from this project's calls (011 MainWindow.Browsers,
// 020 WebLibForm): it keeps the values set on it.
using System.Collections.Generic;

namespace CefSharp.WinForms
{
    public class CefSettings
    {
        public bool PackLoadingDisabled { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public string LocalesDirPath { get; set; }
        public string ResourcesDirPath { get; set; }
        public string CachePath { get; set; }
        public bool PersistSessionCookies { get; set; }
        public bool PersistUserPreferences { get; set; }
        public int RemoteDebuggingPort { get; set; }

        // 011 appends to a switch ("disable-features" += …) that it never set: a switch not set reads as empty.
        public CommandLineArgs CefCommandLineArgs { get; } = new CommandLineArgs();

        public class CommandLineArgs
        {
            readonly Dictionary<string, string> _args = new Dictionary<string, string>();

            public string this[string name]
            {
                get { string value; return _args.TryGetValue(name, out value) ? value : ""; }
                set { _args[name] = value; }
            }
        }
    }
}
