// Plain stand-in for CefSharp's engine start-up (Cef, CefSharpSettings), written from this project's calls
// (011 MainWindow.Browsers/.ScriptsAndWindowEvents, 020 WebLibForm). There is no Chromium here: Initialize starts nothing and only
// marks the engine as initialized; Shutdown undoes that.
using System;
using CefSharp.WinForms;

namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }

        // High-DPI awareness is Chromium's own process setting; with no Chromium there is nothing to switch on.
        public static void EnableHighDPISupport()
        {
        }
    }

    public static class CefSharpSettings
    {
        public static bool WcfEnabled { get; set; }
        public static TimeSpan WcfTimeout { get; set; }
    }

    public enum CefState
    {
        Default,
        Enabled,
        Disabled
    }

    public enum LogSeverity
    {
        Default,
        Disable
    }
}
