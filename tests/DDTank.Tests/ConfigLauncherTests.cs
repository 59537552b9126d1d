using System.IO;
using System.Windows.Forms;
using DDTank.Classes;
using Xunit;

namespace DDTank.Tests
{
    public class ConfigLauncherTests
    {
        private const string Jogo = "http://127.0.0.1/", Atualizacao = "http://127.0.0.1//version2.txt";

        public ConfigLauncherTests()
        {
            Assert.NotNull(Ui.Home);
        }

        private static string[] Aplicar(string ini, params string[] args)
        {
            Settings.baseUrlGame = Jogo;
            Settings.VersionURL = Atualizacao;
            Settings.UpdateLink = "http://127.0.0.1//LauncherDDtank.exe";
            string arquivo = Path.Combine(Application.StartupPath, ConfigLauncher.Arquivo);
            File.WriteAllText(arquivo, ini);
            try { return ConfigLauncher.Aplicar(args); }
            finally { File.Delete(arquivo); }
        }

        [Fact]
        public void ArgumentBeatsIniAndIniBeatsSettings()
        {
            Assert.Equal(new[] { "perfil" }, Aplicar("url=http://ini.local/", "perfil", "--url", "http://arg.local/"));
            Assert.Equal("http://arg.local/", Settings.baseUrlGame);
            Aplicar("url=http://ini.local/", "--url=http://igual.local/");
            Assert.Equal("http://igual.local/", Settings.baseUrlGame);
            Aplicar("# comentario\n; outro\n\n[launcher]\nurl = http://ini.local/\n");
            Assert.Equal("http://ini.local/", Settings.baseUrlGame);
            Aplicar("");
            Assert.Equal(Jogo, Settings.baseUrlGame);
            Assert.Equal(Atualizacao, Settings.VersionURL);
        }

        [Fact]
        public void InvalidAddressIsIgnoredAndLogged()
        {
            Aplicar("url=ftp://jogo.local/");
            Assert.Equal(Jogo, Settings.baseUrlGame);
            Assert.Equal(Atualizacao, Settings.VersionURL);
            string log = File.ReadAllText(Settings.DirAppData + "\\Logs\\Config.log");
            Assert.Contains("endereco invalido ignorado: ftp://jogo.local/", log);
            Assert.EndsWith("jogo=" + Jogo + " (" + ConfigLauncher.Origem + "); atualizacao=" + Atualizacao + "; recarga=" + Settings.RecargaURL, log.TrimEnd());
        }

        [Fact]
        public void NewUrlWithoutAtualizacaoOrBlankAtualizacaoTurnsUpdateOff()
        {
            Aplicar("url=http://jogo.local/");
            Assert.Equal("", Settings.VersionURL);
            Assert.Equal("", Settings.UpdateLink);
            Aplicar("atualizacao=");
            Assert.Equal("", Settings.VersionURL);
            Assert.Equal(Jogo, Settings.baseUrlGame);
        }

        [Fact]
        public void AtualizacaoAndRecargaPointAtTheirAddresses()
        {
            string recarga = Settings.RecargaURL;
            try
            {
                Aplicar("url=http://jogo.local/\natualizacao=http://upd.local/launcher/\nrecarga=http://jogo.local/pagar");
                Assert.Equal("http://upd.local/launcher/version2.txt", Settings.VersionURL);
                Assert.Equal("http://upd.local/launcher/LauncherDDtank.exe", Settings.UpdateLink);
                Assert.Equal("http://jogo.local/pagar", Settings.RecargaURL);
            }
            finally
            {
                Settings.RecargaURL = recarga;
                Settings.baseUrlGame = Jogo;
            }
        }
    }
}
