using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace DDTank.Tests
{
    /// <summary>
    /// O launcher como o usuario o roda: DDTank.exe numa pasta sua, com launcher.ini ao lado,
    /// sob o Mono, com a pasta pessoal propria; mouse e teclado pelo xdotool.
    /// </summary>
    internal sealed class LauncherProcess : IDisposable
    {
        public const string Title = "Heroes Tank 5.5";
        public readonly string Dir = Ui.NewDir(), Home = Ui.NewDir();
        public readonly Process Process;
        private readonly HashSet<string> _answered = new HashSet<string>();

        public LauncherProcess(string ini, string args = "")
        {
            foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                if (f.EndsWith(".exe") || f.EndsWith(".dll") || f.EndsWith(".sol"))
                    File.Copy(f, Path.Combine(this.Dir, Path.GetFileName(f)));
            File.WriteAllText(Path.Combine(this.Dir, "launcher.ini"), ini);
            var info = new ProcessStartInfo("mono", "DDTank.exe " + args) { WorkingDirectory = this.Dir, UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["HOME"] = this.Home;
            info.EnvironmentVariables.Remove("XDG_DATA_HOME");
            info.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
            this.Process = Process.Start(info);
            this.Process.OutputDataReceived += (s, e) => { };
            this.Process.BeginOutputReadLine();
        }

        public string Data => Path.Combine(this.Home, ".local", "share", "LanteLio");

        public string Log(string name)
        {
            string file = Path.Combine(this.Data, "Logs", name + ".log");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        /// <summary>Espera a janela com o titulo e a largura pedidos (main window 1002, dialogo menor).</summary>
        public string WaitWindow(bool main)
        {
            string found = null;
            Ui.WaitFor(() => (found = Xdotool("search --onlyvisible --name \"^" + Title + "$\"").Split('\n')
                .FirstOrDefault(w => w.Length > 0 && !this._answered.Contains(w) && Xdotool("getwindowgeometry " + w).Contains("1002x682") == main)) != null);
            return found;
        }

        public void Click(string window, int x, int y)
        {
            string[] position = Xdotool("getwindowgeometry " + window).Split('\n')[1].Split(' ')[3].Split(',');
            Xdotool(string.Format("mousemove {0} {1} click 1", int.Parse(position[0]) + x, int.Parse(position[1]) + y));
        }

        /// <summary>Responde o proximo dialogo que abrir com Enter (o primeiro botao: Sim/OK).</summary>
        public void Confirm()
        {
            string dialog = this.WaitWindow(false);
            this._answered.Add(dialog);
            Xdotool("windowfocus --sync " + dialog);
            Xdotool("key Return");
        }

        public static string Xdotool(string args)
        {
            var info = new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        public void Dispose()
        {
            if (!this.Process.HasExited)
                this.Process.Kill();
            Process.Start("pkill", "-f " + this.Dir).WaitForExit();
            Process.Start("pkill", "-f " + this.Home).WaitForExit();
            Thread.Sleep(300);
        }
    }
}
