using System;
using System.Collections.Generic;
using System.IO;

namespace DDTank.Classes
{
    /// <summary>
    /// Configuracao do launcher lida do arquivo launcher.ini (ao lado do exe).
    /// Assim a URL do servidor fica em arquivo de texto editavel por quem
    /// checa/distribui o cliente, sem exigir recompilar o launcher.
    /// Ordem de precedencia (maior primeiro): argumento --url, launcher.ini,
    /// Settings.cs (fallback compilado).
    /// </summary>
    internal static class ConfigLauncher
    {
        public const string Arquivo = "launcher.ini";

        /// <summary>Aplica a configuracao; devolve os argumentos sem o --url, para o Program continuar interpretando normalmente.</summary>
        public static string[] Aplicar(string[] args)
        {
            var restantes = new List<string>();
            string urlArg = null;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                // A bare "--url" as the last argument has no value to take, so it is passed on
                // with the remaining arguments.
                if (a.Equals("--url", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
                    urlArg = args[++i];
                else if (a.StartsWith("--url=", StringComparison.OrdinalIgnoreCase))
                    urlArg = a.Substring(6);
                else
                    restantes.Add(a);
            }

            var ini = LerIni(Path.Combine(System.Windows.Forms.Application.StartupPath, Arquivo));
            // The argument always wins over the INI. An empty "--url=" is non-null, so it hides
            // the INI value, and the blank check below then keeps the Settings default.
            string url = urlArg ?? (ini.ContainsKey("url") ? ini["url"] : null);

            if (!string.IsNullOrWhiteSpace(url))
            {
                url = url.Trim();
                if (Valida(url))
                {
                    Settings.baseUrlGame = url;
                    // Origem changes only when the URL passes validation; a rejected value leaves
                    // the compiled default in the log.
                    Origem = urlArg != null ? "argumento --url" : Arquivo;
                    // Mudou o destino do jogo sem combinar versao/instalador:
                    // a auto-atualizacao passa a desligar sozinha, salvo se o INI
                    // trouxer uma chave "atualizacao=" explicita (abaixo).
                    if (!ini.ContainsKey("atualizacao"))
                    {
                        Settings.VersionURL = "";
                        Settings.UpdateLink = "";
                    }
                }
                else
                {
                    Software.WriteLog(string.Format("{0}: endereco invalido ignorado: {1}", DateTime.Now, url), "Config");
                }
            }

            // Chave "atualizacao": endereco da pasta do launcher com
            // version2.txt e LauncherDDtank.exe dentro, em vez de depender
            // do host fixo do Settings.cs.
            if (ini.ContainsKey("atualizacao"))
            {
                string upd = ini["atualizacao"].Trim();
                if (upd.Length == 0)
                {
                    // Linha presente mas em branco: desliga a auto-atualizacao.
                    Settings.VersionURL = "";
                    Settings.UpdateLink = "";
                }
                else if (Valida(upd))
                {
                    upd = upd.TrimEnd('/');
                    Settings.baseUrlLauncher = upd + "/";
                    Settings.VersionURL = upd + "/version2.txt";
                    Settings.UpdateLink = upd + "/LauncherDDtank.exe";
                }
            }

            // An invalid "recarga" value is skipped without a log entry, and the compiled
            // RecargaURL stays.
            if (ini.ContainsKey("recarga") && Valida(ini["recarga"].Trim()))
                Settings.RecargaURL = ini["recarga"].Trim();

            Software.WriteLog(string.Format("{0}: jogo={1} ({2}); atualizacao={3}; recarga={4}",
                DateTime.Now, Settings.baseUrlGame, Origem,
                Settings.VersionURL.Length > 0 ? Settings.VersionURL : "desligada",
                Settings.RecargaURL), "Config");
            return restantes.ToArray();
        }

        /// <summary>
        /// Only absolute http or https addresses pass; relative paths and other schemes such as ftp
        /// are rejected.
        /// </summary>
        private static bool Valida(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out Uri u) && (u.Scheme == Uri.UriSchemeHttp || u.Scheme == Uri.UriSchemeHttps);

        private static Dictionary<string, string> LerIni(string arquivo)
        {
            // Keys match regardless of case, and a repeated key keeps its last value.
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                if (!File.Exists(arquivo)) return d;
                foreach (string linha in File.ReadAllLines(arquivo))
                {
                    string l = linha.Trim();
                    // Linhas vazias, comentarios (#/;) e secoes ([...]) sao puladas.
                    if (l.Length == 0 || l[0] == '#' || l[0] == ';' || l[0] == '[') continue;
                    int eq = l.IndexOf('=');
                    if (eq > 0) d[l.Substring(0, eq).Trim()] = l.Substring(eq + 1).Trim();
                }
            }
            catch (Exception e)
            {
                // ReadAllLines fails before any line is parsed, so a read error yields an empty
                // dictionary and every setting keeps its earlier value.
                Software.WriteLog(string.Format("{0}: erro lendo {1}: {2}", DateTime.Now, arquivo, e.Message), "Config");
            }
            return d;
        }

        /// <summary>De onde veio a configuracao, pra logar e achar no tech-support.</summary>
        public static string Origem = "compilado (Settings.cs)";
    }
}
