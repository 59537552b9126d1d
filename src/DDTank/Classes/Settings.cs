using System;
using System.Windows.Forms;

namespace DDTank.Classes
{
    /// <summary>
    /// Holds only static fields; the constructor does nothing.
    /// </summary>
    internal class Settings
    {
        public Settings()
        {

        }

        /// <summary>
        /// Follows the process bitness, not the OS, so a 32-bit process on 64-bit Windows loads the
        /// flash32 DLL.
        /// </summary>
        public static string SystemArch = Environment.Is64BitProcess ? "64" : "32";
        /// <summary>
        /// O endereco da pagina do launcher.
        /// </summary>
        public static string baseUrlLauncher = "http://127.0.0.1/";
        /// <summary>
        /// Replaced at startup by ConfigLauncher.Aplicar when --url or launcher.ini supplies a
        /// valid address.
        /// </summary>
        public static string baseUrlGame = "http://127.0.0.1/";

        /// <summary>
        /// O link da atualizacao.
        /// </summary>
        public static string UpdateLink = baseUrlLauncher + "/LauncherDDtank.exe";

        /// <summary>
        /// O endereco onde a versao do novo Launcher esta hospedada (Remoto).
        /// </summary>
        public static string VersionURL = baseUrlLauncher + "/version2.txt";

        /// <summary>
        /// Onde o arquivo flashPlayerTrust sera salvo.
        /// </summary>
        public static string FlashConfigPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Macromedia\\Flash Player\\macromedia.com\\support\\flashplayer\\sys\\LanteLio";

        /// <summary>
        /// Local onde o arquivo do flash sera salvo.
        /// </summary>
        /// C:\Users\User\AppData\Local
        public static string DirAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\LanteLio";

        /// <summary>
        /// Pasta onde o cache do CEF3 será salvo.
        /// </summary>
        public static string CachePath = DirAppData + "\\CEF";
        public static string CacheFlashPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Macromedia\\Flash Player";
        public static string CustomAgent = "Mozilla/5.0 (Windows NT 6.1; Win86; x86; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chromium/41.0.2228.0 Safari/537.36 Logger/102";

        public static string RecargaURL = "http://127.0.0.1/pay";

        /// <summary>
        /// Onde o arquivo de update será salvo.
        /// </summary>
        public static string DirUpdate = DirAppData + "\\Update";
        public static string QualityPath = DirAppData + "\\quality.txt";
        public static string FlashVersion = "11_5_502_135";
        /// <summary>
        /// Built from SystemArch and FlashVersion declared above. In a 64-bit process it ends in
        /// "flash64\NPSWF64_11_5_502_135.dll".
        /// </summary>
        public static string FlashPath = System.Windows.Forms.Application.StartupPath + "\\flash" + SystemArch + "\\NPSWF" + SystemArch + "_" + FlashVersion + ".dll";
        /// <summary>
        /// Static fields initialize in textual order, so DirUpdate must stay above this line or it
        /// is still null here.
        /// </summary>
        public static string DownloadPath = DirUpdate + "\\LauncherDravoLin.exe";
    }
}
