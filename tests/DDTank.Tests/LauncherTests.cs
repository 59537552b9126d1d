using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace DDTank.Tests
{
    public class LauncherTests
    {
        [Fact]
        public void StartAppliesConfigurationAndOpensMainWindow()
        {
            using (var launcher = new LauncherProcess("url=http://127.0.0.1:9/jogo\n", "perfil --url http://127.0.0.1:9/outro"))
            {
                Assert.NotNull(launcher.WaitWindow(true));
                Assert.Contains("jogo=http://127.0.0.1:9/outro (argumento --url); atualizacao=desligada", launcher.Log("Config"));
                Assert.True(Directory.Exists(Path.Combine(launcher.Data, "CEF", "perfil")));
            }
        }

        [Fact]
        public void CloseButtonShutsTheLauncher()
        {
            using (var launcher = new LauncherProcess("url=http://127.0.0.1:9/jogo\n"))
            {
                launcher.Click(launcher.WaitWindow(true), 981, 21);
                Assert.True(launcher.Process.WaitForExit(15000));
                Assert.Equal(0, launcher.Process.ExitCode);
            }
        }

        [Fact]
        public void ClearCacheDeletesCachesAndStartsAgain()
        {
            // Com erro (a pasta do Flash sumiu), o launcher avisa e inicia de novo do mesmo jeito.
            foreach (bool error in new[] { false, true })
                using (var launcher = new LauncherProcess("url=http://127.0.0.1:9/jogo\n"))
                {
                    string window = launcher.WaitWindow(true);
                    string cache = Path.Combine(launcher.Data, "CEF", "marca"), flash = Path.Combine(launcher.Home, ".config", "Macromedia", "Flash Player", "marca");
                    File.WriteAllText(cache, "");
                    if (error)
                        Directory.Delete(Path.GetDirectoryName(flash), true);
                    else
                        File.WriteAllText(flash, "");
                    launcher.Click(window, 901, 21);
                    launcher.Confirm();
                    if (error)
                        launcher.Confirm();
                    Assert.True(launcher.Process.WaitForExit(15000));
                    Assert.False(File.Exists(cache) || File.Exists(flash));
                    Assert.Equal(error, launcher.Log("ClearCache").Contains("DirectoryNotFoundException"));
                    Assert.True(Ui.WaitFor(() => launcher.Log("Config").Split('\n').Length > 2));
                }
        }
    }

    /// <summary>Servidor de atualizacao nesta maquina: version2.txt e LauncherDDtank.exe.</summary>
    public class UpdateTests : IDisposable
    {
        private readonly HttpListener _server = new HttpListener();
        private readonly string _base;
        private string _version = "0.1";
        private bool _hasExe = true;

        public UpdateTests()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            this._base = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/launcher/";
            probe.Stop();
            this._server.Prefixes.Add(this._base);
            this._server.Start();
            Task.Run(this.Serve);
        }

        private async Task Serve()
        {
            while (this._server.IsListening)
            {
                HttpListenerContext context = await this._server.GetContextAsync();
                byte[] body = context.Request.Url.AbsolutePath.EndsWith("version2.txt") ? Encoding.ASCII.GetBytes(this._version)
                    : this._hasExe ? File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DDTank.exe")) : null;
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.OutputStream.Write(body ?? new byte[0], 0, body?.Length ?? 0);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            this._server.Close();
        }

        private LauncherProcess Start()
        {
            return new LauncherProcess("url=http://127.0.0.1:9/jogo\natualizacao=" + this._base + "\n");
        }

        [Fact]
        public void NewerVersionIsDownloadedAndRun()
        {
            this._version = "9.0";
            using (LauncherProcess launcher = this.Start())
            {
                launcher.Confirm();
                Assert.True(launcher.Process.WaitForExit(30000));
                Assert.True(File.Exists(Path.Combine(launcher.Data, "Update", "LauncherDravoLin.exe")));
                Assert.True(Ui.WaitFor(() => launcher.Log("Config").Split('\n').Length > 2));
            }
        }

        [Fact]
        public void SameVersionOpensMainWindow()
        {
            this._version = "2.0.0.0";
            using (LauncherProcess launcher = this.Start())
                Assert.NotNull(launcher.WaitWindow(true));
        }

        [Fact]
        public void DownloadFailureSaysSoAndOpensMainWindow()
        {
            this._version = "9.0";
            this._hasExe = false;
            using (LauncherProcess launcher = this.Start())
            {
                launcher.Confirm();
                launcher.Confirm();
                Assert.NotNull(launcher.WaitWindow(true));
                Assert.Contains("404", launcher.Log("DownloadUpdate"));
            }
        }

        [Fact]
        public void UnreachableServerIsLoggedAndOpensMainWindow()
        {
            this._server.Stop();
            using (LauncherProcess launcher = this.Start())
            {
                launcher.Confirm();
                Assert.NotNull(launcher.WaitWindow(true));
                Assert.Contains("WebException", launcher.Log("CheckUpdate"));
            }
        }
    }
}
