/*
 * Runs a launcher window that hosts an embedded Chromium page, waits for that page to report it is
 * ready, then shows the main controls and lets the user start the game client for the server
 * chosen in the page. The constructor starts a fade-in and calls load_data, which initializes CEF,
 * loads the portal page and gives the page a JavaScript bridge object. Each frame load starts a
 * polling timer, and check_state calls init_ui once the page's init call sets the shared ready
 * flag. The play button goes through play_init, which finds the client executable in RD_Conf.ini
 * or the registry, or else starts install_init. Installation downloads an archive to temp.zip,
 * extracts it on a worker thread while progress is passed back to the UI, then writes registry and
 * ini entries; state shared between the bridge and the form lives in the static Vars class.
 */
using System;
using System.ComponentModel;
using MadMilkman.Ini;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using TorvaVel.Properties;
using CefSharp;
using CefSharp.WinForms;
using System.Diagnostics;
using Ionic.Zip;
using Microsoft.Win32;

namespace TorvaVel
{
    public partial class Main : Form
    {
        /// <summary>
        /// Static state shared by the JavaScript bridge, whose methods hold no reference to the
        /// form, and by the form's own handlers; being static, there is one set of values per
        /// process.
        /// </summary>
        private class Vars
        {   
            /// <summary>
            /// Set by the page through the bridge's init; check_state polls it and calls init_ui
            /// only after it is true.
            /// </summary>
            public static bool portal_ready = false;
            /// <summary>
            /// True from the start of a download until extraction ends or install_failed runs;
            /// close_btn_Click checks it to ask before exiting.
            /// </summary>
            public static bool install_process = false;

            /// <summary>
            /// A WinForms timer, so its Tick runs on the UI thread; BrowserFrameLoadEnd starts it
            /// and check_state stops it.
            /// </summary>
            public static System.Windows.Forms.Timer state_timer = new System.Windows.Forms.Timer();

            /// <summary>
            /// Written by the page through server_select; server_ip stays empty until then, and
            /// play_btn_Click will not launch while it is empty.
            /// </summary>
            public static int selected_server = 0;
            public static string server_ip = "";

            /// <summary>
            /// Chosen in install_init; install_game, ExtractAsync and the registry writes all build
            /// paths from it, so it must be set before the download completes.
            /// </summary>
            public static string game_install_path = "";
        }

        /// <summary>
        /// Ticks every 10 ms once the constructor starts it; fadeIn adds 0.03 to Opacity per tick,
        /// so about 34 ticks take the form from 0 to fully opaque and the next tick stops the
        /// timer.
        /// </summary>
        private System.Windows.Forms.Timer fade_timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Window message and hit-test code that Main_MouseDown sends so that a press on the
        /// borderless form is handled like a press on a title bar.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        /// <summary>
        /// Win32 imports used only by Main_MouseDown to move the window without a title bar.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        

        private void fadeIn(object sender, EventArgs e)
        {
            if (Opacity >= 1) fade_timer.Stop();   //this stops the timer if the form is completely displayed
            else
                Opacity += 0.03;            //this will fade in the form, increase the value for faster fade in
        }

        /// <summary>
        /// Grants the current Windows account read access on the folder, and the grant is inherited
        /// by its files and subfolders; install_init calls it only on a folder it has just created.
        /// Reading or writing the ACL raises an exception if the account lacks the rights.
        /// </summary>
        public static void SetFolderPermission(string folderPath)
        {
            DirectoryInfo dInfo = new DirectoryInfo(folderPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // PropagationFlags.None applies the rule to the folder itself and lets child files
            // (ObjectInherit) and child folders (ContainerInherit) inherit it.
            dSecurity.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().Name, FileSystemRights.Read, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);
        }

        /// <summary>
        /// Created in load_data and docked inside browser_host; play_init, init_ui and
        /// play_btn_Click run page scripts through it.
        /// </summary>
        public ChromiumWebBrowser browser;

        /// <summary>
        /// Registered with the page as boundAsync, so the page's script can call each public method
        /// here. The calls do not arrive on the form's UI thread, and these methods touch no
        /// controls, only Vars, the ini file and message boxes.
        /// </summary>
        public class JavaScript
        {
            public void showMessage(string msg)
            {
                MessageBox.Show(msg);
            }

            /// <summary>
            /// The page's signal that it is ready. status is ignored and the flag becomes true in
            /// every case; check_state picks this up on its next 300 ms tick.
            /// </summary>
            public void init(bool status)
            {
                Vars.portal_ready = true;
            }

            /// <summary>
            /// Keeps the page's choice in Vars for play_btn_Click and writes only the id to
            /// RD_Conf.ini in the working directory, so init_ui can select it again on the next
            /// start; the ip is kept in memory only.
            /// </summary>
            public void server_select(int server_id, string server_ip)
            {
                Vars.selected_server = server_id;
                Vars.server_ip = server_ip;

                // An existing file is loaded and updated in place, which expects the Main section
                // and its server_id key to be present already.
                if (File.Exists("RD_Conf.ini"))
                {
                    var iniFile = new IniFile(new IniOptions());
                    iniFile.Load("RD_Conf.ini");
                    iniFile.Sections["Main"].Keys["server_id"].Value = $"{server_id}";
                    iniFile.Save("RD_Conf.ini");
                }
                else
                {
                    // With no file, a new one is created whose Main section holds only server_id;
                    // play_init and the install step later add mta_path to that section.
                    var iniFile = new IniFile();

                    IniSection sectionHost = iniFile.Sections.Add("Main");
                    sectionHost.Keys.Add("server_id", $"{server_id}");
                    iniFile.Save("RD_Conf.ini");
                }
            }

            /// <summary>
            /// Opens a link from the page with the system's default handler only if it parses as an
            /// absolute http or https URI; anything else, such as a relative path or a file: URI,
            /// is ignored without a message.
            /// </summary>
            public void open_link(string link)
            {
                Uri uri;
                if (Uri.TryCreate(link, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(link);
                }
            }
        }

        /// <summary>
        /// Initializes CEF, then builds the portal browser inside browser_host. Cef.Initialize may
        /// run only once per process, so this is meant for a single Main. The bridge is registered
        /// and FrameLoadEnd hooked here, and that event is what starts the ready polling.
        /// </summary>
        public void load_data()
        {
            var settings = new CefSettings
            {
                UserAgent = "TorvaVel"
            };

            // Fixes the page's device scale factor at 1, so its layout does not follow the Windows
            // display scaling setting.
            settings.CefCommandLineArgs.Add("force-device-scale-factor", "1");

            Cef.Initialize(settings);

            browser = new ChromiumWebBrowser("https://launcher-portal.example/launcher");

            browser.MenuHandler = new MyCustomMenuHandler();

            // The designer places browser_host at 999,999, outside the 900x650 client area, and it
            // stays there until init_ui moves it to 0,86; the page loads out of view while the
            // splash logo and spinner show.
            browser_host.Controls.Add(browser);
            
            browser.Dock = DockStyle.Fill;

            var browserSettings = new BrowserSettings();
            // These let pages loaded from file: URLs read other local files and make requests to
            // other origins.
            browserSettings.FileAccessFromFileUrls = CefState.Enabled;
            browserSettings.UniversalAccessFromFileUrls = CefState.Enabled;
            browser.BrowserSettings = browserSettings;

            // With isAsync set, each call from the page's script returns a promise instead of
            // blocking the page.
            browser.JavascriptObjectRepository.Register("boundAsync", new JavaScript(), isAsync: true, options: null);
            
            // Raised for every frame that finishes loading, not only the main frame, so
            // BrowserFrameLoadEnd can run several times.
            browser.FrameLoadEnd += BrowserFrameLoadEnd;
        }

        /// <summary>
        /// The UI synchronization context, captured in install_game; zip_ExtractProgress uses it to
        /// send progress updates from the extraction thread.
        /// </summary>
        SynchronizationContext context;
        
        /// <summary>
        /// Opacity is set to zero and the fade started before the controls and browser exist, so
        /// the window first appears fully transparent and fades in while the page loads.
        /// </summary>
        public Main()
        {
            Opacity = 0; //this make the form completely transparent
            fade_timer.Interval = 10;
            fade_timer.Tick += fadeIn; //this calls the fadeIn function every 10 ms
            fade_timer.Start();

            InitializeComponent();

            // load_data adds the browser to browser_host, so it has to run after
            // InitializeComponent has created that control.
            load_data();
        }

        /// <summary>
        /// Stops the timer before calling init_ui, so one start of the timer leads to one UI
        /// switch. A later frame load starts the timer again, and because the flag stays true,
        /// init_ui runs again on the first tick.
        /// </summary>
        private void check_state(object sender, EventArgs e)
        {
            if (Vars.portal_ready==true)
            {
                Vars.state_timer.Stop();
                init_ui();
            }
        }

        /// <summary>
        /// CEF raises this event on one of its own threads. Only when InvokeRequired is true does
        /// it set up polling, and it does so through Invoke because a WinForms timer is started on
        /// the UI thread.
        /// </summary>
        public void BrowserFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {

                    Vars.state_timer.Interval = 300;
                    Vars.state_timer.Start();
                    // Removing before adding keeps exactly one check_state subscription, however
                    // many frames finish loading.
                    Vars.state_timer.Tick -= check_state;
                    Vars.state_timer.Tick += check_state;
                }));
            }
        }

        /// <summary>
        /// Asks the user to confirm, then uses a file dialog as a folder picker: because
        /// CheckFileExists is off, the typed name becomes the install path. For example, choosing
        /// C:\Games and keeping the default name gives C:\Games\RD_Game, which is created if
        /// absent. It then prepares the shared data folder, puts the UI into install mode and
        /// starts an asynchronous download to temp.zip inside that folder.
        /// </summary>
        public void install_init()
        {
            var result = MessageBox.Show("Для того что-бы играть на серверах, необходимо установить игру.\nНачать сейчас загрузку игры?", "Первый запуск", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                var openFileDialog = new OpenFileDialog
                {
                    // Props
                    ValidateNames = false,
                    CheckFileExists = false,
                    CheckPathExists = true,
                    Title = "Выберите директорию для установки игры",
                    FileName = "RD_Game"
                };

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrWhiteSpace(openFileDialog.FileName))
                    {
                        Vars.game_install_path = openFileDialog.FileName;
                        if (!Directory.Exists(Vars.game_install_path))
                        {
                            Directory.CreateDirectory(Vars.game_install_path);
                        }

                        // The shared folder lives under CommonApplicationData (usually
                        // C:\ProgramData); only when it is first created here does it get a Common
                        // subfolder and a read grant for the current user.
                        var commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        var mta_path = commonAppData + "\\MTA San Andreas All";

                        if (!Directory.Exists(mta_path))
                        {
                            Directory.CreateDirectory(mta_path);
                            Directory.CreateDirectory(mta_path + "\\Common");
                            SetFolderPermission(mta_path);
                        }

                        Vars.install_process = true;
                        load_progress.Visible = true;
                        text_progress.Visible = true;
                        // Only install_failed and the end of extraction enable play_btn again.
                        play_btn.Enabled = false;

                        // WebClient raises its progress and completion events through the
                        // synchronization context it was started on, here the UI thread, so those
                        // handlers can touch controls directly.
                        WebClient client = new WebClient();
                        client.DownloadProgressChanged += client_DownloadProgressChanged;
                        client.DownloadFileCompleted += client_DownloadFileCompleted;
                        client.DownloadFileAsync(new Uri("https://cdn-host.example/RD_GAME.zip"), Vars.game_install_path + "\\temp.zip");
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread from client_DownloadFileCompleted. If the download is not a valid
        /// zip, the file is deleted and install_failed resets the UI. Otherwise the bar's Maximum
        /// becomes the entry count, so progress is counted in entries (entry 250 of 1000 fills a
        /// quarter of the bar), and extraction moves to a new thread.
        /// </summary>
        public void install_game()
        {
            ZipFile zip;
            try
            {
                zip = new ZipFile(Vars.game_install_path + "\\temp.zip");
            }
            catch (ZipException)
            {
                File.Delete(Vars.game_install_path + "\\temp.zip");
                install_failed();
                return;
            }
            zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(zip_ExtractProgress);

            load_progress.Maximum = zip.Count;
            context = SynchronizationContext.Current;

            // A separate thread keeps the window responsive while ExtractAll blocks; the progress
            // handler also runs on this thread.
            Thread thread = new Thread(() => ExtractAsync(Vars.game_install_path, zip));
            thread.Start();
        }

        /// <summary>
        /// Overwrites existing files without asking. Any exception sends install_failed to the UI
        /// thread. In every case the archive is disposed and temp.zip deleted, so trying again
        /// means downloading again.
        /// </summary>
        private void ExtractAsync(string to, ZipFile zip)
        {
            try
            {
                zip.ExtractAll(to, ExtractExistingFileAction.OverwriteSilently);
            }
            catch (Exception)
            {
                this.Invoke(new Action(install_failed));
            }
            finally
            {
                zip.Dispose();

                File.Delete(Vars.game_install_path + "\\temp.zip");
            }
        }

        /// <summary>
        /// Takes the UI out of install mode and reports the failure. It touches controls, so it
        /// must run on the UI thread, and both of its callers make sure it does.
        /// </summary>
        private void install_failed()
        {
            Vars.install_process = false;
            load_progress.Visible = false;
            text_progress.Visible = false;
            play_btn.Enabled = true;
            MessageBox.Show("Ошибка при установке файлов!");
        }

        /// <summary>
        /// The zip library calls this on the extraction thread. After each entry it updates the
        /// label and bar through the captured context and waits for that update. After the whole
        /// archive it resets the UI, then writes the game client's registry settings and the ini
        /// path from this same worker thread.
        /// </summary>
        private void zip_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            switch (e.EventType)
            {
                case ZipProgressEventType.Extracting_AfterExtractEntry:
                    if (context != null)
                        context.Send(new SendOrPostCallback(o =>
                        {
                            // For example, after the 250th of 1000 entries the label reads
                            // "Установка файлов 250 из 1000" and the bar value becomes 250.
                            text_progress.Text = String.Format("Установка файлов {0} из {1}", e.EntriesExtracted, e.EntriesTotal);
                            load_progress.Value = e.EntriesExtracted;
                        }), null);
                    break;
                case ZipProgressEventType.Extracting_AfterExtractAll:

                    // The handler runs on the worker thread, so this check is true here and the
                    // reset goes through Invoke, which waits until the UI thread has run it.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() =>
                        {
                            Vars.install_process = false;
                            load_progress.Visible = false;
                            text_progress.Visible = false;
                            play_btn.Enabled = true;
                        }));
                    }

                    // Удаление дефолтного профиля
                    using (var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Multi Theft Auto: San Andreas All", true))
                        if (key != null)
                            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Multi Theft Auto: San Andreas All");

                    // After any existing key tree is deleted above, a fresh one is written under
                    // HKEY_LOCAL_MACHINE, and Registry.SetValue creates missing subkeys as it
                    // goes. For example, with install path C:\Games\RD_Game, both install
                    // locations become C:\Games\RD_Game\RD_MTA and the run path points to the
                    // executable inside it.
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5", "Last Install Location", Vars.game_install_path + "\\RD_MTA", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5", "Last Run Path", Vars.game_install_path + "\\RD_MTA\\Multi Theft Auto.exe", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5", "Last Run Path Hash", "", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5", "Last Run Path Version", "1.5", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5", "Last Run Location", Vars.game_install_path + "\\RD_MTA", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5", "Installer Language", "1049", RegistryValueKind.String);



                    // The Common key gets the RD_GTA folder and a cache path under RD_MTA, both
                    // inside the install path.
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\Common", "GTA:SA Path", Vars.game_install_path + "\\RD_GTA", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\Common", "File Cache Path", Vars.game_install_path + "\\RD_MTA\\mods\\deathmatch", RegistryValueKind.String);

                    // These settings are written as fixed strings on every install and do not
                    // depend on the machine.
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\general", "locale", "ru", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\general", "mta-version-ext", "1.5.6-9.18678.0.000", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\general", "os-version", "6.2", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\general", "real-os-version", "10.0", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\general", "is-admin", "1", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\general", "last-server-ip", "0", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\general", "real-os-build", "17763", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\general", "no-cycle-event-log", "1", RegistryValueKind.String);


                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\diagnostics", "d3dver", "1", RegistryValueKind.String);
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\diagnostics", "d3dlegacy", "371", RegistryValueKind.String);
                    

                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Multi Theft Auto: San Andreas All\\1.5\\Settings\\watchdog", "L5", "1", RegistryValueKind.String);



                    // Adding mta_path lets the next play_init take its first branch. This expects
                    // RD_Conf.ini and its Main section to exist, which server_select creates the
                    // first time a server is chosen.
                    var iniFile = new IniFile(new IniOptions());
                    iniFile.Load("RD_Conf.ini");
                    iniFile.Sections["Main"].Keys.Add("mta_path", Vars.game_install_path + "\\RD_MTA\\Multi Theft Auto.exe");
                    iniFile.Save("RD_Conf.ini");

                    MessageBox.Show("Установка игры завершена!");
                    break;
            }
        }


        /// <summary>
        /// Runs on the UI thread through WebClient's captured context. During the download the bar
        /// shows percent, and install_game later sets its Maximum to the entry count. Sizes are
        /// integer-divided by 1024000: for example, 52,428,800 bytes shows as 51, and an unknown
        /// total of -1 shows as 0.
        /// </summary>
        public void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            load_progress.Value = e.ProgressPercentage;
            this.text_progress.Text = "Загружено: " + (e.BytesReceived/1024000) + " МБ / " + (e.TotalBytesToReceive/1024000) + " МБ";
        }

        /// <summary>
        /// Disposes the client, then reports a cancellation or an error, or passes control to
        /// install_game when the download succeeded.
        /// </summary>
        private void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            load_progress.Value = 0;
            if (e.Cancelled == true)
            {
                MessageBox.Show("Загрузка файлов отменена!");
            }
            else if (e.Error != null)
            {
                MessageBox.Show("Ошибка при загрузке файлов!");
            }
            else
            {
                install_game();
            }
        }

        public void play_init()
        {
            if (File.Exists("RD_Conf.ini"))
            {
                var iniFile = new IniFile(new IniOptions());
                iniFile.Load("RD_Conf.ini");

                // A missing key is detected by a null result from the indexer.
                if (iniFile.Sections["Main"].Keys["mta_path"] != null)
                {
                    var filename = iniFile.Sections["Main"].Keys["mta_path"].Value;

                    if (File.Exists(filename))
                    {
                        Process.Start(new ProcessStartInfo(filename) { Arguments = "mtasa://" + Vars.server_ip });
                        browser.ExecuteScriptAsync("info('Подключаемся к " + Vars.server_ip + "')");
                    }
                    else
                    {

                        // The stale path is removed, so the next click moves on to the registry
                        // lookup or to installation.
                        iniFile.Sections["Main"].Keys.Remove("mta_path");
                        iniFile.Save("RD_Conf.ini");

                        MessageBox.Show("Ошибка, исполняемый файл не найден!");
                    }
                }
                else
                {
                    // The third argument is the default returned when the value is absent; it is a
                    // bool, so the as-cast turns it into null, as it does when the key itself is
                    // missing.
                    var last_run_path = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Multi Theft Auto: San Andreas All\1.5", "Last Run Path", false) as string;
                    if (!String.IsNullOrEmpty(last_run_path))
                    {
                        if (File.Exists(last_run_path))
                        {
                            // A path found in the registry is saved to the ini, so later launches
                            // skip the lookup.
                            iniFile.Sections["Main"].Keys.Add("mta_path", last_run_path);
                            iniFile.Save("RD_Conf.ini");
                            Process.Start(new ProcessStartInfo(last_run_path) { Arguments = "mtasa://" + Vars.server_ip });
                            browser.ExecuteScriptAsync("info('Подключаемся к " + Vars.server_ip + "')");
                        }
                        else
                        {
                            install_init();
                        }
                    }
                    else
                    {
                        install_init();
                    }
                }
            }
        }

        /// <summary>
        /// Runs once the page reports ready. It selects the saved server again by calling the
        /// page's select_server with the stored id, then swaps the splash logo and spinner for the
        /// header controls and moves browser_host from its off-screen spot to just below the
        /// 86-pixel header.
        /// </summary>
        public void init_ui()
        {
            if (File.Exists("RD_Conf.ini"))
            {
                var iniFile = new IniFile(new IniOptions());
                iniFile.Load("RD_Conf.ini");
                if (iniFile.Sections["Main"].Keys["server_id"] != null)
                {
                    var server_id = iniFile.Sections["Main"].Keys["server_id"].Value;

                    // The stored id goes into the script text unchanged; for example, 2 gives
                    // select_server(2).
                    browser.ExecuteScriptAsync("select_server("+server_id+")");
                }
            }
            
            logo_l.Visible = false;
            loading.Visible = false;

            logo_m.Visible = true;
            close_btn.Visible = true;
            play_btn.Visible = true;
            minimize_btn.Visible = true;

            donate_label.Visible = true;
            roulette_label.Visible = true;
            market_label.Visible = true;
            profile_label.Visible = true;

            this.browser_host.Location = new System.Drawing.Point(0, 86);
        }


        /// <summary>
        /// Releasing mouse capture and sending a caption hit makes Windows run its own move loop,
        /// so a left-button drag on any empty part of the borderless form moves the window.
        /// </summary>
        private void Main_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        private void logo_l_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Exits at once unless an install is running; in that case it asks first and does nothing
        /// if the user answers No.
        /// </summary>
        private void close_btn_Click(object sender, EventArgs e)
        {
            if (Vars.install_process)
            {
                var result = MessageBox.Show("Сейчас выполняется установка игры, вы хотите прервать этот процесс?", "Установка игры", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    Application.Exit();
                }
            } else
            {
                Application.Exit();
            }
        }

        private void minimize_btn_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Launching needs a server chosen in the page; otherwise the page shows a notice through
        /// its info function.
        /// </summary>
        private void play_btn_Click(object sender, EventArgs e)
        {
            if (Vars.server_ip != "")
            {
               play_init();
            }
            else
            {
                browser.ExecuteScriptAsync("info('Вы должны выбрать сервер!')");
            }
        }

        /// <summary>
        /// Each header label opens its portal section in the system's default handler, not in the
        /// embedded browser.
        /// </summary>
        private void donate_label_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://launcher-portal.example/donate");
        }

        private void roulette_label_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://launcher-portal.example/roulette");
        }

        private void market_label_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://launcher-portal.example/market");
        }

        private void profile_label_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://launcher-portal.example/profile");
        }

        private void Main_Load(object sender, EventArgs e)
        {
   
        }

        private void logo_m_Click(object sender, EventArgs e)
        {

        }
    }
}
