using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DDTank;
using DDTank.Classes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DDTank.Tests
{
    /// <summary>
    /// Abre o launcher dentro do processo de teste, como o Program o junta (Updater -> Software),
    /// com a pasta de dados e a area de trabalho numa pasta temporaria.
    /// </summary>
    internal static class Ui
    {
        public static readonly string Home = NewDir();
        public static readonly string Opened = Path.Combine(Home, "opened.txt");

        static Ui()
        {
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            // Navegador do sistema: um xdg-open que so anota o endereco.
            string bin = Directory.CreateDirectory(Path.Combine(Home, "bin")).FullName;
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> '" + Opened + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + bin + "/xdg-open").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            // settings.sol fica ao lado do exe; aqui o exe e o host dos testes.
            string sol = Path.Combine(Application.StartupPath, "settings.sol");
            if (!File.Exists(sol))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.sol"), sol);
        }

        public static string NewDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ddtank-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        public static Software OpenSoftware(string profile = "")
        {
            Settings.VersionURL = "";
            new Updater(profile).Show();
            Application.DoEvents();
            return Application.OpenForms.OfType<Software>().Last();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Responde, em ordem, os dialogos modais que abrirem; devolve os que foram respondidos.</summary>
        public static List<Form> Answer(params Func<Form, DialogResult>[] answers)
        {
            var pending = new Queue<Func<Form, DialogResult>>(answers);
            var answered = new List<Form>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !answered.Contains(f));
                if (dialog == null)
                    return;
                answered.Add(dialog);
                dialog.DialogResult = pending.Dequeue()(dialog);
                if (pending.Count == 0)
                    timer.Stop();
            };
            timer.Start();
            return answered;
        }

        /// <summary>Espera ate 15 s pela condicao, processando as mensagens da janela.</summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 150 && !condition(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            return condition();
        }

        public static string CaptureOutput(Action action)
        {
            var writer = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(old); }
            return writer.ToString();
        }
    }
}
