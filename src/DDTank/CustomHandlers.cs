using System;
using CefSharp;
using DDTank.Classes;

namespace DDTank
{
    /// <summary>
    /// Navegacao para fora do site do jogo abre no navegador do sistema; o launcher fica no jogo.
    /// </summary>
    public class CustomRequestHandler : IRequestHandler
    {
        public CustomRequestHandler(Software software)
        {
        }

        public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IRequest request)
        {
            if (!Uri.TryCreate(request.Url, UriKind.Absolute, out Uri destino) || !Uri.TryCreate(Settings.baseUrlGame, UriKind.Absolute, out Uri jogo)
                || destino.Host.Equals(jogo.Host, StringComparison.OrdinalIgnoreCase))
                return false;
            Software.OpenUrl(request.Url);
            return true;
        }
    }

    /// <summary>
    /// O jogo nao mostra o menu de contexto do navegador.
    /// </summary>
    public class CustomMenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IMenuModel model)
        {
            model.Clear();
        }
    }

    /// <summary>
    /// Pop-ups abrem no proprio navegador do launcher, nao em outra janela.
    /// </summary>
    public class CustomLifeSpanHandler : ILifeSpanHandler
    {
        private readonly Software _software;

        public CustomLifeSpanHandler(Software software)
        {
            this._software = software;
        }

        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, string targetUrl, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            this._software.BeginInvoke(new Action(() => chromiumWebBrowser.Load(targetUrl)));
            return true;
        }
    }

    /// <summary>
    /// Download pergunta onde salvar e continua.
    /// </summary>
    public class CustomDownloadHandler : IDownloadHandler
    {
        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            callback.Continue(downloadItem.SuggestedFileName, true);
        }
    }
}
