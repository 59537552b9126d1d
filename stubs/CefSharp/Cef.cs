// Stand-in for CefSharp (the Chromium Embedded Framework for .NET): the Chromium renderer has no
// build for Mono. Only the members the launcher calls, doing the plain part of the engine's work:
// settings, the cache folder, the bound objects and the handlers' calls. It runs no page.
using System;
using System.Collections.Generic;
using System.IO;

namespace CefSharp
{
    public class CefSettings
    {
        public string CachePath { get; set; }
        public string UserAgent { get; set; }
        public bool PersistSessionCookies { get; set; }
        public string Locale { get; set; }
        public Dictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public static class CefSharpSettings
    {
        public static TimeSpan WcfTimeout { get; set; }
    }

    public static class Cef
    {
        public static List<string> WebPluginPaths { get; } = new List<string>();

        public static void Initialize(CefSettings settings)
        {
            Directory.CreateDirectory(settings.CachePath);
        }

        public static void AddWebPluginPath(string path)
        {
            WebPluginPaths.Add(path);
        }

        public static void RefreshWebPlugins()
        {
        }

        public static void Shutdown()
        {
        }
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public interface IWebBrowser
    {
        void Load(string url);
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IMenuModel
    {
        int Count { get; }
        bool Clear();
    }

    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public interface IBeforeDownloadCallback
    {
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IRequest request);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IMenuModel model);
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, string targetUrl, out IWebBrowser newBrowser);
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
    }
}
