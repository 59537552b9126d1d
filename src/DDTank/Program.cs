using System;
using System.Windows.Forms;
using DDTank.Classes;

namespace DDTank
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string[] restantes = ConfigLauncher.Aplicar(args);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Updater(restantes.Length > 0 ? restantes[0] : ""));
        }
    }
}
