// Plain stand-in for CefSharp's browser-side types, written from this project's calls (011 MainWindow.*,
// 020 WebLibForm and its handlers). They carry the values set on them and nothing more; none of them
// reaches a page, since there is no Chromium here.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    // The browser control as the handlers receive it (020's handlers only pass it on).
    public interface IWebBrowser
    {
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
    }

    public interface IFrame
    {
        string Url { get; }
    }

    public interface IBrowserHost
    {
        void NotifyMoveOrResizeStarted();
    }

    public interface IBrowserSettings
    {
        CefState FileAccessFromFileUrls { get; set; }
        CefState UniversalAccessFromFileUrls { get; set; }
        CefState Javascript { get; set; }
        CefState WebSecurity { get; set; }
        CefState RemoteFonts { get; set; }
        CefState WebGl { get; set; }
        CefState JavascriptCloseWindows { get; set; }
        CefState ApplicationCache { get; set; }
        int MinimumFontSize { get; set; }
    }

    public class BrowserSettings : IBrowserSettings
    {
        public CefState FileAccessFromFileUrls { get; set; }
        public CefState UniversalAccessFromFileUrls { get; set; }
        public CefState Javascript { get; set; }
        public CefState WebSecurity { get; set; }
        public CefState RemoteFonts { get; set; }
        public CefState WebGl { get; set; }
        public CefState JavascriptCloseWindows { get; set; }
        public CefState ApplicationCache { get; set; }
        public int MinimumFontSize { get; set; }
    }

    // What a script evaluation answers: Success and Result as the page gave them, or Message when it failed.
    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public object Result { get; set; }
        public string Message { get; set; }
    }

    // The .NET objects a page may call (011 registers dotNetInterface and templateNet); kept by name.
    public class JavascriptObjectRepository
    {
        readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();

        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options)
        {
            _objects[name] = objectToBind;
        }
    }

    public class JavascriptBindingSettings
    {
        public bool LegacyBindingEnabled { get; set; }
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    // A download as the download handler sees it.
    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public bool IsComplete { get; set; }
        public bool IsCancelled { get; set; }
    }
}
