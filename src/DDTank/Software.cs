/*
 * Hosts an embedded Chromium browser in a borderless WinForms window that loads the game page with
 * an external plugin. It also exposes this form to page script as the "logger" object, so the page
 * can write log files, start a local proxy and receive machine details. The constructor builds the
 * controls, appends the profile to the cache path and copies the plugin settings file.
 * Software_Load then attaches the message filter and calls LoadALL, which sets the browser field
 * that the toolbar handlers use. ChangeSizes rescales the game area, resizes the window and
 * reports the new size to the page through updateSize.
 */
using CefSharp;
using CefSharp.WinForms;
using DDTank.ProxyDDTank;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using IWshRuntimeLibrary;
using System.Threading;
namespace DDTank
{
    public class Software : Form
    {
        /// <summary>
        /// Created in LoadALL, so it is null before Load runs and stays null if initialization
        /// throws.
        /// </summary>
        private ChromiumWebBrowser browser;
        private IContainer components;
        private UIForm ZTHEME;
        private UIControlButton ZMIN;
        private UIControlButton ZCLOSE;
        private Panel ZBACK;
        private PictureBox pictureBox1;
        private UIButton ZCLEAR;
        private UIButton ZHOME;
        private UIButton ZRELOAD;
        private UIButton ZRECHARG;
        private UIComboBox ZCOMBOBOX;
        private UIButton ZREDUCE;
        private UIButton ZINCREASE;
        private UIButton ZRESTORE;
        /// <summary>
        /// Set only by ZCOMBOBOX_CHANGE to "best", "high", "medium" or "low", and null until the
        /// first selection change.
        /// </summary>
        private string _quality;
        /// <summary>
        /// Set to true while a modal box or the dev tools are open, so MyNativeWindowListener
        /// passes every window message on to default processing.
        /// </summary>
        public bool showDialog;
        /// <summary>
        /// Current game area size, starting at 1000x600 in InitializeComponent; the window is
        /// always kept 2 pixels wider and 82 taller than this.
        /// </summary>
        private Size _sizeFlash;
        /// <summary>
        /// Holds the proxy from the latest FlashProxy call; reload and home stop it before the page
        /// loads again.
        /// </summary>
        private DDTankProxyServer _proxyServer;
        /// <summary>
        /// Passed back as the launch argument when the cache is cleared and the process restarts
        /// itself.
        /// </summary>
        private string _profile;
        public string Quality { get => this._quality; private set => this._quality = value; }
        public Software(string profile)
        {
            this.InitializeComponent();
            this._profile = profile;
            if (!string.IsNullOrEmpty(profile))
            {
                // CachePath is static and shared, and this runs before LoadALL copies it into
                // CefSettings, so profile "abc" gives each browser session its own cache folder
                // ending in "\abc".
                Classes.Settings.CachePath += "\\" + profile;
            }
            // Overwrites any existing copy with the settings.sol from the startup folder, so the
            // plugin always starts from that file.
            this.WriteFlashConfig();
        }
        private void Software_Load(object sender, EventArgs e)
        {
            // The handle already exists at Load, so it is assigned directly; the listener
            // re-attaches itself when the handle is recreated.
            new MyNativeWindowListener(this).AssignHandle(this.Handle);
            CenterToScreen();
            this.LoadALL();
            Focus();
        }
        private void WriteFlashConfig()
        {
            Directory.CreateDirectory(Classes.Settings.FlashConfigPath);
            System.IO.File.Copy(Application.StartupPath + "\\settings.sol", Classes.Settings.FlashConfigPath + "\\settings.sol", true);
        }
        private void CreateShortcut(string name)
        {
            // A name such as "My Char" produces a desktop link named with a fixed prefix plus "My
            // Char", whose argument is "mychar" after spaces are removed and the text is
            // lowercased.
            string startPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + System.IO.Path.DirectorySeparatorChar.ToString() + "Heroes Tank - " + name + ".lnk";
            var wsh = new WshShell();
            IWshShortcut shortcut = wsh.CreateShortcut(startPath) as IWshShortcut;

            shortcut.TargetPath = Application.ExecutablePath;
            shortcut.WorkingDirectory = Application.StartupPath;
            shortcut.Arguments = name.Replace(" ", "").ToLower();
            shortcut.Save();
        }
        private void LoadALL()
        {
            try
            {
                // A missing file or non-numeric content falls through to the processor-based
                // default below.
                if (System.IO.File.Exists(Classes.Settings.QualityPath) && int.TryParse(System.IO.File.ReadAllText(Classes.Settings.QualityPath).Trim(), out int quality))
                {
                    this.ZCOMBOBOX.SelectedIndex = quality;
                }
                else
                {
                    // Machines with 4 or more processors start at index 1 ("high"), and all others
                    // start at index 2 ("medium").
                    this.ZCOMBOBOX.SelectedIndex = Environment.ProcessorCount >= 4 ? 1 : 2;
                }

                CefSettings cefSettings = new CefSettings()
                {
                    CachePath = Classes.Settings.CachePath,
                    UserAgent = Classes.Settings.CustomAgent,
                    PersistSessionCookies = true,
                    Locale = "pt-BR"
                };
                // These switches turn off the built-in, bundled and discovered plugins, so that
                // only the plugin registered from FlashPath after Initialize is loaded. A device
                // scale factor of 1 keeps page pixels matching the sizes that ChangeSizes
                // computes.
                cefSettings.CefCommandLineArgs.Add("disable-threaded-scrolling", "1");
                cefSettings.CefCommandLineArgs.Add("enable-npapi", "1");
                cefSettings.CefCommandLineArgs.Add("disable-plugins-discovery", "1");
                cefSettings.CefCommandLineArgs.Add("disable-internal-flash", "1");
                cefSettings.CefCommandLineArgs.Add("disable-plugins", "1");
                cefSettings.CefCommandLineArgs.Add("disable-bundled-ppapi-flash", "1");
                cefSettings.CefCommandLineArgs.Add("no-sandbox", "1");
                cefSettings.CefCommandLineArgs.Add("plugin-policy", "allow");
                cefSettings.CefCommandLineArgs.Remove("enable-system-flash");
                cefSettings.CefCommandLineArgs.Add("force-device-scale-factor", "1");
                // Initialize must come before the plugin path is added and before any
                // ChromiumWebBrowser is created.
                Cef.Initialize(cefSettings);
                Cef.AddWebPluginPath(Classes.Settings.FlashPath);
                Cef.RefreshWebPlugins();
                // A null game URL becomes an empty address instead of being passed to the browser
                // as null.
                ChromiumWebBrowser chromiumWebBrowser = new ChromiumWebBrowser(Classes.Settings.baseUrlGame ?? "");
                chromiumWebBrowser.Visible = true;
                chromiumWebBrowser.AllowDrop = false;
                chromiumWebBrowser.ConsoleMessage += delegate (object sender, ConsoleMessageEventArgs args)
                {
                    Console.WriteLine(args.Message);
                };
                chromiumWebBrowser.RequestHandler = new CustomRequestHandler(this);
                chromiumWebBrowser.MenuHandler = new CustomMenuHandler();
                chromiumWebBrowser.LifeSpanHandler = new CustomLifeSpanHandler(this);
                chromiumWebBrowser.DownloadHandler = new CustomDownloadHandler();
                // Every public method of this form becomes callable from page script under
                // "logger", including the Flash*Log methods, FlashProxy, SuccessLogin,
                // IsLoggerProxy and IsDebugPackage.
                chromiumWebBrowser.RegisterJsObject("logger", this, true);
                this.browser = chromiumWebBrowser;
                this.ZBACK.Controls.Add(this.browser);
            }
            catch (Exception ex)
            {
                // An exception is logged to Init.log and shown in a box; the window stays open
                // without a browser.
                Software.WriteLog(ex.ToString(), "Init");
                Console.WriteLine(ex);
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Each of these Flash*Log methods formats its arguments with the current time and appends
        /// one line to Logs\&lt;name&gt;.log through WriteLog.
        /// </summary>
        public void FlashLoadLog(string url)
        {
            string message = string.Format("Time: {0} - Url: {1}", DateTime.Now, url);
            Software.WriteLog(message, "FlashLoadLog");
        }

        public void FlashOnProgressLog(string url, float progress)
        {
            string message = string.Format("Time: {0} - Url: {1} - {2}", DateTime.Now, url, progress);
            Software.WriteLog(message, "FlashOnProgressLog");
        }

        public void FlashOnIOErrorLog(string url, string error)
        {
            string message = string.Format("Time: {0} - Url: {1} - Error: {2}", DateTime.Now, url, error);
            Software.WriteLog(message, "FlashOnIOErrorLog");
        }

        public void FlashTimerHandlerLog(string url, float progress, float currentTime, float lastProgressTime, float maxTime)
        {
            string message = string.Format("Time: {0} - Url: {1} - {2} - {3} - {4} -  {5}", DateTime.Now, url, progress, currentTime, lastProgressTime, maxTime);
            Software.WriteLog(message, "FlashTimerHandlerLog");

        }
        public void FlashErrorLoad(string url, int tries, float progress)
        {
            string message = string.Format("Time: {0} - Url: {1} - {2} - {3}", DateTime.Now, url, tries, progress);
            Software.WriteLog(message, "FlashErrorLoad");
        }
        /// <summary>
        /// Fixed answer returned to page script through the "logger" object.
        /// </summary>
        public bool IsLoggerProxy()
        {
            return true;
        }
        public int FlashProxy(string ip, int port)
        {
            this._proxyServer = new DDTankProxyServer(IPAddress.Loopback, ip, port);
            this._proxyServer.StartListeningClients();

            var localPort = ((IPEndPoint)_proxyServer.Server.LocalEndPoint).Port;
            Console.WriteLine(string.Format("Road Proxy 127.0.0.1:{0}->{1}:{2}", localPort, ip, port));
            return localPort;
        }
        public void SuccessLogin()
        {
            // The LoggerInfo JSON is embedded inside a single-quoted JavaScript string and passed
            // to the page's SendLoggerData function.
            string loggerData = JsonConvert.SerializeObject(this.GetLoggerInfo());
            string script = $"SendLoggerData('{loggerData}')";
            this.browser.ExecuteScriptAsync(script);
        }
        private LoggerInfo GetLoggerInfo()
        {
            LoggerInfo loggerInfo = new LoggerInfo
            {
                Arch = Environment.Is64BitProcess ? "64" : "32",
                Processors = Environment.ProcessorCount,
            };
            System.Drawing.Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // A 1920 by 1080 primary screen gives "1920x1080".
            loggerInfo.Resolution = $"{bounds.Width}x{bounds.Height}";
            loggerInfo.Version = Application.ProductVersion;
            loggerInfo.OsName = Environment.OSVersion.ToString();
            loggerInfo.MacAddress = this.GetMacAddress();
            return loggerInfo;
        }
        /// <summary>
        /// Returns the MAC address of the fastest interface whose address has at least 12
        /// characters, or an empty string if none has. Starting from -1 lets a zero-speed interface
        /// qualify, and on equal speeds the first one found is kept.
        /// </summary>
        private string GetMacAddress()
        {
            string fastestMacAddress = string.Empty;

            long highestSpeed = -1;

            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in nics)
            {
                string macAddress = adapter.GetPhysicalAddress().ToString();
                if (adapter.Speed > highestSpeed && !string.IsNullOrEmpty(macAddress) && macAddress.Length >= 12)
                {
                    highestSpeed = adapter.Speed;
                    fastestMacAddress = macAddress;
                }
            }
            return fastestMacAddress;
        }
        public bool IsDebugPackage()
        {
            return false;
        }
        public static void WriteLog(string text, string fileName)
        {
            // Creates the Logs folder if needed, then opens, appends and closes the file on every
            // call.
            Directory.CreateDirectory(Classes.Settings.DirAppData + "\\Logs\\");
            using (StreamWriter streamWriter = System.IO.File.AppendText(Classes.Settings.DirAppData + "\\Logs\\" + fileName + ".log"))
            {
                streamWriter.WriteLine(text);
            }
        }
        private void Software_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The timeout is set to zero before Shutdown, and Exit then ends the process even if
            // other threads are still running.
            CefSharpSettings.WcfTimeout = TimeSpan.Zero;
            Cef.Shutdown();
            Environment.Exit(0);
        }
        private void ZRECHARG_Click(object sender, EventArgs e)
        {
            Software.OpenUrl(Classes.Settings.RecargaURL);
        }
        internal static void OpenUrl(string url)
        {
            // O Mono nao abre enderecos pelo shell; la o navegador do sistema e o xdg-open.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", url);
            else
                System.Diagnostics.Process.Start(url);
        }
        private void ZRELOAD_Click(object sender, EventArgs e)
        {
            // The flag is raised around the message box so the listener lets the box's messages
            // through.
            this.showDialog = true;
            if (MessageBox.Show("Você tem certeza que deseja recarregar a página?", "Heroes Tank 5.5", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The proxy is stopped before reloading; the reloaded page has to call FlashProxy
                // again to get a new one.
                this._proxyServer?.StopListeningClients();
                this.browser.Reload();
            }
            this.showDialog = false;
        }
        private void ZCLEAR_Click(object sender, EventArgs e)
        {
            this.showDialog = true;
            if (MessageBox.Show("Deseja Limpar o Cache?", "Heroes Tank 5.5", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    // The browser is shut down first so it releases the cache folders.
                    // Directory.Delete throws if either folder is missing, which shows the error
                    // box before the relaunch.
                    Cef.Shutdown();
                    Directory.Delete(Classes.Settings.CachePath, true);
                    Directory.Delete(Classes.Settings.CacheFlashPath, true);
                }
                catch (Exception ex)
                {
                    Software.WriteLog(ex.ToString(), "ClearCache");
                    MessageBox.Show("Houve um erro ao limpar o cache.", "Heroes Tank 5.5", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // O navegador ja foi desligado: mesmo com erro, so volta a funcionar iniciando o launcher de novo.
                System.Diagnostics.Process.Start(Application.ExecutablePath, this._profile);
                System.Threading.Thread.Sleep(2000);
                Environment.Exit(0);
            }
            this.showDialog = false;
        }
        private void ZhomeClick(object sender, EventArgs e)
        {
            this._proxyServer?.StopListeningClients();
            this.browser.Load(Classes.Settings.baseUrlGame ?? "");
        }
        private void ZCOMBOBOX_CHANGE(object sender, EventArgs e)
        {
            // An index outside 0 to 3, such as -1, leaves Quality unchanged, but the index is
            // still written to the quality file.
            switch (this.ZCOMBOBOX.SelectedIndex)
            {
                case 0:
                    this.Quality = "best";
                    break;
                case 1:
                    this.Quality = "high";
                    break;
                case 2:
                    this.Quality = "medium";
                    break;
                case 3:
                    this.Quality = "low";
                    break;
            }
            System.IO.File.WriteAllText(Classes.Settings.QualityPath, this.ZCOMBOBOX.SelectedIndex.ToString());
        }

        private void ZTHEME_DoubleClick(object sender, EventArgs e)
        {

            // If debug.txt exists in the app data folder, a double-click opens the dev tools;
            // otherwise it asks for a name and creates a desktop shortcut.
            if (System.IO.File.Exists(Classes.Settings.DirAppData + "\\debug.txt"))
            {
                this.showDialog = true;
                this.browser.ShowDevTools();
            }
            else
            {
                this.showDialog = true;
                string input = "";
                var result = this.ShowInputDialog(ref input);
                this.showDialog = false;
                if (result != DialogResult.OK)
                {
                    return;
                }
                if (string.IsNullOrEmpty(input))
                {
                    MessageBox.Show("Nome do Atalho Invalido.", "Heroes Tank 5.5", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                try
                {
                    this.CreateShortcut(input);
                }
                catch (Exception)
                {
                    MessageBox.Show("Houve um erro ao criar o atalho.", "Heroes Tank 5.5", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
        private void ZREDUCE_CLICK(object sender, EventArgs e)
        {
            // A width of 20 or less is not reduced further, so a width of 40 can shrink to 20 but
            // no lower.
            if (this._sizeFlash.Width > 20)
                this.ChangeSizes(-20);
        }
        private void ZINCREASE_CLICK(object sender, EventArgs e)
        {
            this.ChangeSizes(20);
        }
        private void ZRESTORE_CLICK(object sender, EventArgs e)
        {
            // Scales back to a width of 1000; for example, a width of 1200 gives an increment of
            // -200.
            this.ChangeSizes(1000 - this._sizeFlash.Width);
        }

        /// <summary>
        /// Scales the height by the same ratio as the width, using integer division. For example,
        /// 1000x600 with +20 gives a width of 1020, a height of 600*1020/1000 = 612 and a deltaY of
        /// 12, so the maximum size becomes 1022x694. Only growth sets Size directly; shrinking
        /// relies on the lower MaximumSize to pull the window in.
        /// </summary>
        private void ChangeSizes(int increment)
        {
            int newWidth = this._sizeFlash.Width + increment;
            int newHeight = this._sizeFlash.Height * newWidth / this._sizeFlash.Width;
            int deltaY = newHeight - this._sizeFlash.Height;
            this._sizeFlash.Height = newHeight;
            this._sizeFlash.Width = newWidth;
            var maximumSize = this.MaximumSize;
            maximumSize.Width = newWidth + 2;
            maximumSize.Height = newHeight + 82;
            this.MaximumSize = maximumSize;
            if (increment > 0)
            {
                ClientSize = maximumSize;
                Size = maximumSize;
            }
            var themeSize = this.ZTHEME.Size;
            themeSize.Width = maximumSize.Width;
            this.ZTHEME.Size = themeSize;
            // Toolbar buttons and the combo box, except the three zoom buttons, move right by the
            // increment. The bottom picture box moves down by deltaY and widens. ZBACK and the two
            // control buttons follow through their anchors.
            foreach (Control control in this.ZTHEME.Controls)
            {
                if ((control is UIButton || control is UIComboBox) && control != this.ZINCREASE && control != this.ZREDUCE && control != this.ZRESTORE) {
                    var point = control.Location;
                    control.Location = new Point(point.X + increment, point.Y);
                    continue;
                }
                if (control is PictureBox pictureBox) {
                    control.Location = new Point(control.Location.X, control.Location.Y + deltaY);
                    pictureBox.Width += increment;
                    continue;
                }
            }
            this.ZTHEME.ResumeLayout(false);
            // Sends the new game area size, the window limits minus the 2 and 82 pixel chrome, to
            // the page's updateSize function; for example, updateSize(1020,612).
            this.browser.GetMainFrame().ExecuteJavaScriptAsync(string.Format("updateSize({0},{1})", this.MaximumSize.Width - 2, this.MaximumSize.Height - 82), "about:blank");
        }
        /// <summary>
        /// Builds a modal 400x70 prompt in which Enter means OK and Esc means Cancel. The typed
        /// text is copied back through the ref parameter even on Cancel, and the caller checks the
        /// result.
        /// </summary>
        private DialogResult ShowInputDialog(ref string input)
        {
            Size size = new Size(400, 70);
            Form inputBox = new Form();
            inputBox.FormBorderStyle = FormBorderStyle.FixedDialog;
            inputBox.ClientSize = size;
            inputBox.Text = "Criar Novo Atalho";
            inputBox.StartPosition = FormStartPosition.CenterParent;
            TextBox textBox = new TextBox
            {
                Size = new Size(size.Width - 10, 23),
                Location = new Point(5, 5),
                Text = input
            };
            inputBox.Controls.Add(textBox);
            Button okButton = new Button();
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.Text = "&OK";
            okButton.Location = new Point(size.Width - 80 - 80, 39);
            inputBox.Controls.Add(okButton);
            Button cancelButton = new Button();
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.Text = "&Cancel";
            cancelButton.Location = new Point(size.Width - 80, 39);
            inputBox.Controls.Add(cancelButton);
            inputBox.AcceptButton = okButton;
            inputBox.CancelButton = cancelButton;
            var result = inputBox.ShowDialog();
            input = textBox.Text;
            inputBox.Dispose();
            return result;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the window and toolbar by hand. _sizeFlash is set first because the window size,
        /// client size and maximum size are all derived from it as 2 pixels wider and 82 taller. It
        /// also creates the app data folder used by the logs, the quality file and debug.txt.
        /// </summary>
        private void InitializeComponent()
        {
            this._sizeFlash = new Size(1000, 600);
            Directory.CreateDirectory(Classes.Settings.DirAppData);
            var resources = new ComponentResourceManager(typeof(Software));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "Software";
            this.Text = "Heroes Tank 5.5";
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Size = new Size(this._sizeFlash.Width + 2, this._sizeFlash.Height + 82);
            this.ClientSize = new Size(this.Size.Width, this.Size.Height);
            this.MaximumSize = new Size(this.Size.Width, this.Size.Height);
            this.ZTHEME = new UIForm();
            this.ZCOMBOBOX = new UIComboBox();
            this.ZRECHARG = new UIButton();
            this.ZRELOAD = new UIButton();
            this.ZCLEAR = new UIButton();
            this.pictureBox1 = new PictureBox();
            this.ZBACK = new Panel();
            this.ZMIN = new UIControlButton();
            this.ZCLOSE = new UIControlButton();
            this.ZHOME = new UIButton();
            this.ZREDUCE = new UIButton();
            this.ZINCREASE = new UIButton();
            this.ZRESTORE = new UIButton();
            (this.ZTHEME).SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            (this.ZTHEME).Controls.Add(this.ZREDUCE);
            (this.ZTHEME).Controls.Add(this.ZINCREASE);
            (this.ZTHEME).Controls.Add(this.ZRESTORE);
            (this.ZTHEME).Controls.Add(this.ZCOMBOBOX);
            (this.ZTHEME).Controls.Add(this.ZRECHARG);
            (this.ZTHEME).Controls.Add(this.ZRELOAD);
            (this.ZTHEME).Controls.Add(this.ZCLEAR);
            (this.ZTHEME).Controls.Add(this.ZHOME);
            (this.ZTHEME).Controls.Add(this.pictureBox1);
            (this.ZTHEME).Controls.Add(this.ZBACK);
            (this.ZTHEME).Controls.Add(this.ZMIN);
            (this.ZTHEME).Controls.Add(this.ZCLOSE);
            (this.ZTHEME).Dock = DockStyle.Fill;
            (this.ZTHEME).Font = new System.Drawing.Font("Microsoft Sans Serif", 9f);
            (this.ZTHEME).Location = new Point(0, 0);
            (this.ZTHEME).Name = "ZTHEME";
            (this.ZTHEME).Size = new Size(this.Size.Width, this.Size.Height);
            (this.ZTHEME).TabIndex = 0;
            (this.ZTHEME).Text = "Heroes Tank 5.5";
            (this.ZTHEME).DoubleClick += new EventHandler(this.ZTHEME_DoubleClick);
            (this.ZREDUCE).Font = new System.Drawing.Font("Microsoft Sans Serif", 10f);
            (this.ZREDUCE).Location = new Point(34, 9);
            (this.ZREDUCE).Size = new Size(24, 25);
            (this.ZREDUCE).TabIndex = 11;
            (this.ZREDUCE).Text = "-";
            (this.ZREDUCE).Click += new EventHandler(this.ZREDUCE_CLICK);
            (this.ZINCREASE).Font = new System.Drawing.Font("Microsoft Sans Serif", 10f);
            (this.ZINCREASE).Location = new Point(60, 9);
            (this.ZINCREASE).Size = new Size(24, 25);
            (this.ZINCREASE).TabIndex = 10;
            (this.ZINCREASE).Text = "+";
            (this.ZINCREASE).Click += new EventHandler(this.ZINCREASE_CLICK);
            (this.ZRESTORE).Font = new System.Drawing.Font("Webdings", 13f);
            (this.ZRESTORE).Location = new Point(86, 9);
            (this.ZRESTORE).Size = new Size(24, 25);
            (this.ZRESTORE).TabIndex = 10;
            (this.ZRESTORE).Text = "2";
            (this.ZRESTORE).Click += new EventHandler(this.ZRESTORE_CLICK);
            (this.ZCOMBOBOX).Font = new System.Drawing.Font("Microsoft Sans Serif", 10f);
            (this.ZCOMBOBOX).Location = new Point(590, 9);
            (this.ZCOMBOBOX).Items.AddRange(new Object[] { "Máxima", "Alta", "Média", "Baixa" });
            (this.ZCOMBOBOX).Name = "ZCOMBOBOX";
            (this.ZCOMBOBOX).Size = new Size(127, 25);
            (this.ZCOMBOBOX).BackColor = Color.Transparent;
            (this.ZCOMBOBOX).TabIndex = 8;
            (this.ZCOMBOBOX).Text = "Qualidade";
            (this.ZCOMBOBOX).SelectedValueChanged += new EventHandler(this.ZCOMBOBOX_CHANGE);
            (this.ZRECHARG).BackColor = System.Drawing.Color.Transparent;
            (this.ZRECHARG).Font = new System.Drawing.Font("Microsoft Sans Serif", 10f);
            (this.ZRECHARG).Location = new System.Drawing.Point(727, 9);
            (this.ZRECHARG).Name = "ZRECHARG";
            (this.ZRECHARG).RoundRadius = 0;
            (this.ZRECHARG).Size = new System.Drawing.Size(127, 25);
            (this.ZRECHARG).TabIndex = 7;
            (this.ZRECHARG).Text = "Recarregar";
            (this.ZRECHARG).Click += new System.EventHandler(this.ZRECHARG_Click);
            (this.ZRELOAD).BackColor = System.Drawing.Color.Transparent;
            (this.ZRELOAD).Font = new System.Drawing.Font("Webdings", 13f);
            (this.ZRELOAD).Location = new System.Drawing.Point(860, 9);
            (this.ZRELOAD).Name = "ZRELOAD";
            (this.ZRELOAD).RoundRadius = 0;
            (this.ZRELOAD).Size = new System.Drawing.Size(24, 25);
            (this.ZRELOAD).TabIndex = 6;
            (this.ZRELOAD).Text = "q";
            (this.ZRELOAD).Click += new System.EventHandler(this.ZRELOAD_Click);
            (this.ZCLEAR).BackColor = System.Drawing.Color.Transparent;
            (this.ZCLEAR).Font = new System.Drawing.Font("Webdings", 13f);
            (this.ZCLEAR).Location = new System.Drawing.Point(890, 9);
            (this.ZCLEAR).Name = "ZCLEAR";
            (this.ZCLEAR).RoundRadius = 0;
            (this.ZCLEAR).Size = new System.Drawing.Size(22, 25);
            (this.ZCLEAR).TabIndex = 5;
            (this.ZCLEAR).Text = "~";
            (this.ZCLEAR).Click += new System.EventHandler(this.ZCLEAR_Click);
            (this.ZHOME).BackColor = System.Drawing.Color.Transparent;
            (this.ZHOME).Font = new System.Drawing.Font("Webdings", 13f);
            (this.ZHOME).Location = new System.Drawing.Point(920, 9);
            (this.ZHOME).Name = "ZHOME";
            (this.ZHOME).RoundRadius = 0;
            (this.ZHOME).Size = new System.Drawing.Size(24, 25);
            (this.ZHOME).TabIndex = 4;
            (this.ZHOME).Text = "9";
            (this.ZHOME).Click += new System.EventHandler(this.ZhomeClick);
            (this.pictureBox1).Image = DDTank.Properties.Resources.Regua;
            (this.pictureBox1).Location = new System.Drawing.Point(1, 641);
            (this.pictureBox1).Name = "pictureBox1";
            (this.pictureBox1).Size = new System.Drawing.Size(1000, 40);
            (this.pictureBox1).SizeMode = PictureBoxSizeMode.StretchImage;
            (this.pictureBox1).TabIndex = 3;
            (this.pictureBox1).TabStop = false;
            (this.ZBACK).Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
 | AnchorStyles.Left)
 | AnchorStyles.Right)));
            (this.ZBACK).Location = new System.Drawing.Point(1, 41);
            (this.ZBACK).Name = "ZBACK";
            (this.ZBACK).Size = new System.Drawing.Size(1000, 600);
            (this.ZBACK).TabIndex = 3;
            (this.ZMIN).Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            (this.ZMIN).BackColor = Color.Transparent;
            (this.ZMIN).ControlStyle = UIControlButton.Style.Minimize;
            (this.ZMIN).Location = new System.Drawing.Point(948, 12);
            (this.ZMIN).Name = "ZMIN";
            (this.ZMIN).Size = new System.Drawing.Size(18, 18);
            (this.ZMIN).TabIndex = 2;
            (this.ZMIN).Text = "surfUIControlButton3";
            (this.ZCLOSE).Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            (this.ZCLOSE).BackColor = Color.Transparent;
            (this.ZCLOSE).ControlStyle = UIControlButton.Style.Close;
            (this.ZCLOSE).Location = new System.Drawing.Point(972, 12);
            (this.ZCLOSE).Name = "ZCLOSE";
            (this.ZCLOSE).TabIndex = 0;
            this.Controls.Add(this.ZTHEME);
            this.FormClosed += new FormClosedEventHandler(this.Software_FormClosed);
            this.Load += new EventHandler(this.Software_Load);
            (this.ZTHEME).ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Subclasses the form's window to filter its messages. It follows handle recreation
        /// through the HandleCreated and HandleDestroyed events that the constructor subscribes to.
        /// </summary>
        internal class MyNativeWindowListener : NativeWindow
        {
            internal void OnHandleCreated(object sender, EventArgs e)
            {
                base.AssignHandle(((Software)sender).Handle);
            }

            internal void OnHandleDestroyed(object sender, EventArgs e)
            {
                base.ReleaseHandle();
            }

            private const int WM_CLOSE = 16;
            private const int WM_NCACTIVATE = 134;
            private const int WM_SYSCOMMAND = 274;
            private const int SC_MINIMIZE = 61472;
            private const int SC_RESTORE = 61728;
            private const int SC_MAXIMIZE = 61488;
            private const int WM_ACTIVATEAPP = 28;
            private Software parent;
            public MyNativeWindowListener(Software parent)
            {
                parent.HandleCreated += new EventHandler(this.OnHandleCreated);
                parent.HandleDestroyed += new EventHandler(this.OnHandleDestroyed);
                this.parent = parent;
            }
            /// <summary>
            /// Passes a message to default processing only when debug.txt exists, a dialog flag is
            /// set, WParam equals 1, or the message is WM_NCACTIVATE or WM_ACTIVATEAPP. Any other
            /// message is written to the console and not passed on.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                if (System.IO.File.Exists(Classes.Settings.DirAppData + "\\debug.txt") || this.parent.showDialog || m.WParam.ToInt32() == 1 || m.Msg == WM_NCACTIVATE || m.Msg == WM_ACTIVATEAPP)
                {
                    base.WndProc(ref m);
                    return;
                }
                Console.WriteLine(string.Format("LParam: {0}, WParam: {1}, Msg: {2}", m.LParam, m.WParam, m.Msg));
            }
        }
    }
}
