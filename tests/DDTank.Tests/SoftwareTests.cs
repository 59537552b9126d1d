using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using DDTank.Classes;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DDTank.Tests
{
    public class SoftwareTests : IDisposable
    {
        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Hide();
            Application.DoEvents();
        }

        [Fact]
        public void ProfileGetsItsOwnCacheAndFlashIsSetUp()
        {
            string cache = Settings.CachePath;
            try
            {
                Ui.OpenSoftware("perfil");
                Assert.True(Directory.Exists(cache + "\\perfil"));
                Assert.True(File.Exists(Settings.FlashConfigPath + "\\settings.sol"));
                Assert.Contains(Settings.FlashPath, Cef.WebPluginPaths);
            }
            finally
            {
                Settings.CachePath = cache;
            }
        }

        [Fact]
        public void QualityIsRestoredOrChosenByProcessorsAndSaved()
        {
            File.Delete(Settings.QualityPath);
            Software software = Ui.OpenSoftware();
            var combo = Ui.Field<UIComboBox>(software, "ZCOMBOBOX");
            Assert.Equal(Environment.ProcessorCount >= 4 ? 1 : 2, combo.SelectedIndex);

            combo.SelectedIndex = 3;
            Assert.Equal("low", software.Quality);
            Assert.Equal("3", File.ReadAllText(Settings.QualityPath));

            combo = Ui.Field<UIComboBox>(Ui.OpenSoftware(), "ZCOMBOBOX");
            Assert.Equal(3, combo.SelectedIndex);
        }

        [Fact]
        public void PageCallsAppendToTheirOwnLogs()
        {
            Software logger = Ui.OpenSoftware();
            logger.FlashLoadLog("http://jogo/a.swf");
            logger.FlashOnProgressLog("http://jogo/b.swf", 0.5f);
            logger.FlashOnIOErrorLog("http://jogo/c.swf", "erro");
            logger.FlashTimerHandlerLog("http://jogo/d.swf", 1, 2, 3, 4);
            logger.FlashErrorLoad("http://jogo/e.swf", 2, 0.25f);
            string logs = Settings.DirAppData + "\\Logs\\";
            Assert.Contains("a.swf", File.ReadAllText(logs + "FlashLoadLog.log"));
            Assert.Contains("b.swf", File.ReadAllText(logs + "FlashOnProgressLog.log"));
            Assert.Contains("c.swf - Error: erro", File.ReadAllText(logs + "FlashOnIOErrorLog.log"));
            Assert.Contains("d.swf", File.ReadAllText(logs + "FlashTimerHandlerLog.log"));
            Assert.Contains("e.swf - 2", File.ReadAllText(logs + "FlashErrorLoad.log"));
        }

        [Fact]
        public void ProxyAnswersPolicyForwardsBothWaysAndHomeDropsClientsAndLoadsGame()
        {
            Software logger = Ui.OpenSoftware();
            var road = new TcpListener(IPAddress.Loopback, 0);
            road.Start();
            try
            {
                Assert.True(logger.IsLoggerProxy());
                int port = logger.FlashProxy("127.0.0.1", ((IPEndPoint)road.LocalEndpoint).Port);

                using (var policy = new TcpClient("127.0.0.1", port))
                {
                    policy.GetStream().Write(Encoding.UTF8.GetBytes("<policy-file-request/>\0"), 0, 23);
                    string answer = new StreamReader(policy.GetStream()).ReadToEnd();
                    Assert.Contains("<allow-access-from domain=\"*\" to-ports=\"*\" />", answer);
                }

                using (var flash = new TcpClient("127.0.0.1", port))
                {
                    flash.ReceiveTimeout = 10000;
                    flash.GetStream().Write(Encoding.UTF8.GetBytes("ping"), 0, 4);
                    using (TcpClient server = road.AcceptTcpClient())
                    {
                        var buffer = new byte[16];
                        Assert.Equal("ping", Encoding.UTF8.GetString(buffer, 0, server.GetStream().Read(buffer, 0, 16)));
                        server.GetStream().Write(Encoding.UTF8.GetBytes("pong"), 0, 4);
                        Assert.Equal("pong", Encoding.UTF8.GetString(buffer, 0, flash.GetStream().Read(buffer, 0, 16)));

                        var browser = Ui.Field<ChromiumWebBrowser>(logger, "browser");
                        browser.Load(Settings.baseUrlGame + "outra");
                        Ui.Field<UIButton>(logger, "ZHOME").PerformClick();
                        Assert.Equal(Settings.baseUrlGame, browser.Address);
                        Assert.Equal(0, flash.GetStream().Read(buffer, 0, 16));
                        Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
                    }
                }
            }
            finally
            {
                road.Stop();
            }
        }

        [Fact]
        public void SuccessLoginSendsMachineDataToThePage()
        {
            Software logger = Ui.OpenSoftware();
            string script = Ui.CaptureOutput(logger.SuccessLogin).Trim();
            Assert.StartsWith("SendLoggerData('", script);
            JObject data = JObject.Parse(script.Substring(16, script.Length - 18));
            Assert.Equal(Environment.ProcessorCount, (int)data["Processors"]);
            foreach (string key in new[] { "Arch", "Resolution", "Version", "OsName", "MacAddress" })
                Assert.NotNull(data[key]);
        }

        [Fact]
        public void ReloadAsksThenStopsProxy()
        {
            Software software = Ui.OpenSoftware();
            int port = software.FlashProxy("127.0.0.1", 9);
            var answered = Ui.Answer(f => DialogResult.No);
            Ui.Field<UIButton>(software, "ZRELOAD").PerformClick();
            Assert.Single(answered);
            new TcpClient("127.0.0.1", port).Close();

            Ui.Answer(f => DialogResult.Yes);
            Ui.Field<UIButton>(software, "ZRELOAD").PerformClick();
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
        }

        [Fact]
        public void RechargeOpensSystemBrowser()
        {
            Software software = Ui.OpenSoftware();
            File.Delete(Ui.Opened);
            Ui.Field<UIButton>(software, "ZRECHARG").PerformClick();
            Assert.True(Ui.WaitFor(() => File.Exists(Ui.Opened)));
            Assert.Equal(Settings.RecargaURL, File.ReadAllText(Ui.Opened).Trim());
        }

        [Fact]
        public void ResizeKeepsAspectRatioAndTellsThePage()
        {
            Software software = Ui.OpenSoftware();
            string output = Ui.CaptureOutput(() => Ui.Field<UIButton>(software, "ZINCREASE").PerformClick());
            Assert.Contains("updateSize(1020,612)", output);
            Assert.Equal(new System.Drawing.Size(1022, 694), software.Size);

            output = Ui.CaptureOutput(() => Ui.Field<UIButton>(software, "ZRESTORE").PerformClick());
            Assert.Contains("updateSize(1000,600)", output);
            Assert.Equal(new System.Drawing.Size(1002, 682), software.MaximumSize);
        }

        [Fact]
        public void DoubleClickOnTitleWritesShortcutRefusesEmptyNameOrOpensDevTools()
        {
            Software software = Ui.OpenSoftware();
            var title = Ui.Field<UIForm>(software, "ZTHEME");
            Action doubleClick = () => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(title, new object[] { EventArgs.Empty });
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            Ui.Answer(f => { f.Controls.OfType<TextBox>().Single().Text = "Meu Perfil"; return DialogResult.OK; });
            doubleClick();
            string[] shortcut = File.ReadAllLines(Path.Combine(desktop, "Heroes Tank - Meu Perfil.lnk"));
            Assert.Contains("TargetPath=" + Application.ExecutablePath, shortcut);
            Assert.Contains("Arguments=meuperfil", shortcut);
            Assert.Contains("WorkingDirectory=" + Application.StartupPath, shortcut);

            var answered = Ui.Answer(f => DialogResult.OK, f => DialogResult.OK);
            doubleClick();
            Assert.Equal(2, answered.Count);
            Assert.False(File.Exists(Path.Combine(desktop, "Heroes Tank - .lnk")));

            File.WriteAllText(Settings.DirAppData + "\\debug.txt", "");
            try
            {
                doubleClick();
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f.Text.StartsWith("DevTools"));
            }
            finally
            {
                File.Delete(Settings.DirAppData + "\\debug.txt");
            }
        }

        [Fact]
        public void NavigationToAnotherHostGoesToSystemBrowser()
        {
            Software software = Ui.OpenSoftware();
            var browser = Ui.Field<ChromiumWebBrowser>(software, "browser");
            File.Delete(Ui.Opened);
            browser.Load("http://outro-site.invalid/promo");
            Assert.True(Ui.WaitFor(() => File.Exists(Ui.Opened)));
            Assert.Equal("http://outro-site.invalid/promo", File.ReadAllText(Ui.Opened).Trim());
            Assert.Equal(Settings.baseUrlGame, browser.Address);
        }
    }
}
