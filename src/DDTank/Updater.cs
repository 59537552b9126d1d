using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DDTank.Classes;

namespace DDTank
{
    public class Updater : Form
    {
        private bool CanClose;
        private IContainer components;
        private UIForm ZTHEME;
        private Label ZINFO;
        private UIProgressBar ZPROG;
        private WebClient Client = new WebClient();
        private string _profile;
        public Updater(string profile = "")
        {
            InitializeComponent();
            _profile = profile;
        }

        private void Updater_Load(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(Settings.VersionURL))
                {
                    CanClose = true;
                    new Software(_profile).Show();
                    Hide();
                    return;
                }

                if (Client
                       .DownloadString(Settings.VersionURL + "?rnd=" + new Random().Next())
                       .Trim()
                       .CompareTo(Application.ProductVersion) > 0 && MessageBox.Show("Existe uma nova versão do launcher, você deseja atualizar?", "Heroes Tank 5.5", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    WindowState = FormWindowState.Normal;
                    CenterToScreen();
                    Focus();
                    Client.DownloadProgressChanged += ShowDownloadProgress;
                    Client.DownloadFileCompleted += OnDownloadComplete;
                    if (!Directory.Exists(Settings.DirUpdate))
                    {
                        Directory.CreateDirectory(Settings.DirUpdate);
                    }

                    Client.DownloadFileAsync(new Uri(Settings.UpdateLink), Settings.DownloadPath);
                }
                else
                {
                    CanClose = true;
                    new Software(_profile).Show();
                    Hide();
                }
            }
            catch (Exception ex)
            {
                Software.WriteLog(ex.ToString(), "CheckUpdate");
                MessageBox.Show("Essa é a versão mais atualizada do launcher.", "Heroes Tank 5.5", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                new Software(_profile).Show();
                Hide();
            }
        }

        private void OnDownloadComplete(object sender, AsyncCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
            {
                try
                {
                    Process.Start(Settings.DownloadPath);
                    Thread.Sleep(2000);
                }
                catch (Exception ex)
                {
                    Software.WriteLog(ex.ToString(), "InstallUpdate");
                    MessageBox.Show("Sem atualizações novas, versão 2.0 atualizada!" + Environment.NewLine + "Erro: " + ex.Message, "Heroes Tank 5.5", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                CanClose = true;
                Close();
            }
            else
            {
                Software.WriteLog(e.Error.ToString(), "DownloadUpdate");
                ZPROG.Value = 0;
                MessageBox.Show("Sem atualizações novas, versão 2.0 atualizada ." + Environment.NewLine + e.Error.Message, "Heroes Tank 5.5", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                CanClose = true;
                new Software(_profile).Show();
                Hide();
            }
        }

        private void ShowDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            ZPROG.Value = e.ProgressPercentage;
        }

        private void Updater_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!CanClose)
            {
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Updater));
            ZTHEME = new UIForm();
            ZPROG = new UIProgressBar();
            ZINFO = new Label();
            ZTHEME.SuspendLayout();
            SuspendLayout();
            ZTHEME.Controls.Add(ZPROG);
            ZTHEME.Controls.Add(ZINFO);
            ZTHEME.Dock = DockStyle.Fill;
            ZTHEME.Font = new Font("Microsoft Sans Serif", 9f);
            ZTHEME.Location = new Point(0, 0);
            ZTHEME.Name = "ZTHEME";
            ZTHEME.Size = new Size(541, 172);
            ZTHEME.TabIndex = 0;
            ZTHEME.Text = "surfUIForm1";
            ZPROG.BackColor = Color.Transparent;
            ZPROG.Font = new Font("Microsoft Sans Serif", 9f);
            ZPROG.Location = new Point(31, 125);
            ZPROG.Maximum = 100;
            ZPROG.Name = "ZPROG";
            ZPROG.ShowProgressLines = false;
            ZPROG.ShowProgressValue = true;
            ZPROG.Size = new Size(479, 23);
            ZPROG.TabIndex = 1;
            ZPROG.Value = 0;
            ZINFO.AutoSize = true;
            ZINFO.BackColor = Color.Transparent;
            ZINFO.Font = new Font("Segoe UI", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            ZINFO.ForeColor = Color.Gainsboro;
            ZINFO.Location = new Point(115, 73);
            ZINFO.Name = "ZINFO";
            ZINFO.Size = new Size(310, 25);
            ZINFO.TabIndex = 0;
            ZINFO.Text = "Vamos atualizar o launcher, é rápido!";
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(541, 172);
            Controls.Add(ZTHEME);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximumSize = new Size(541, 172);
            Name = "Updater";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Atualizador - Heroes Tank 5.5";
            WindowState = FormWindowState.Minimized;
            FormClosing += Updater_FormClosing;
            Load += Updater_Load;
            ZTHEME.ResumeLayout(false);
            ZTHEME.PerformLayout();
            ResumeLayout(false);
        }
    }
}
