// Stand-in for CefSharp.WinForms.ChromiumWebBrowser: a plain control filling its parent that shows
// the address it has loaded. It has no script engine (scripts go to standard output) and shows no
// page, so it raises no pop-up and no download; it asks the request handler before each navigation
// and the menu handler on a right-click.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private string _pending;

        public ChromiumWebBrowser(string address)
        {
            this._pending = address;
            this.Dock = DockStyle.Fill;
            this.BackColor = Color.Black;
            this.ForeColor = Color.Gainsboro;
        }

#pragma warning disable CS0067 // sem motor de scripts, a pagina nao escreve no console
        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;
#pragma warning restore CS0067

        public string Address { get; private set; }

        public Dictionary<string, object> JsObjects { get; } = new Dictionary<string, object>();

        public IRequestHandler RequestHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }

        public void Load(string url)
        {
            if (this.RequestHandler != null && this.RequestHandler.OnBeforeBrowse(this, new Request(url)))
                return;
            this.Address = url;
            this.Invalidate();
        }

        public void Reload()
        {
            this.Load(this.Address);
        }

        public void RegisterJsObject(string name, object objectToBind, bool camelCaseJavascriptNames = true)
        {
            this.JsObjects[name] = objectToBind;
        }

        public void ShowDevTools()
        {
            new Form { Text = "DevTools - " + this.Address }.Show();
        }

        public ChromiumWebBrowser GetMainFrame()
        {
            return this;
        }

        public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1)
        {
            Console.WriteLine(code);
        }

        public void ExecuteScriptAsync(string script)
        {
            this.ExecuteJavaScriptAsync(script);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (this._pending != null)
            {
                string url = this._pending;
                this._pending = null;
                this.Load(url);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right)
                return;
            var model = new MenuModel();
            this.MenuHandler?.OnBeforeContextMenu(this, model);
            if (model.Count > 0)
                new ContextMenu(new[] { new MenuItem("Recarregar", (s, a) => this.Reload()) }).Show(this, e.Location);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, this.Address, this.Font, this.ClientRectangle, this.ForeColor);
        }

        private class Request : IRequest
        {
            public Request(string url) { this.Url = url; }
            public string Url { get; }
        }

        private class MenuModel : IMenuModel
        {
            public int Count { get; private set; } = 1;
            public bool Clear() { this.Count = 0; return true; }
        }
    }
}
