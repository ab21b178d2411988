using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CefSharp;
using Ionic.Zip;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorvaVel.Tests
{
    // Each test runs a real Main with the stand-in browser: the page's calls go in on standard input, what the page
    // receives comes out on standard output, and every dialog the launcher opens is recorded and closed.
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// Client registry key. Tests write the WOW6432Node variant of it and read the plain one,
        /// and the game path sits under the same key with 1.5 replaced by Common.
        /// </summary>
        private const string Mta = @"HKEY_LOCAL_MACHINE\SOFTWARE\Multi Theft Auto: San Andreas All\1.5";
        /// <summary>
        /// Vars is a non-public nested type whose fields are static, so their values outlive each
        /// Main and must be reset per test.
        /// </summary>
        private static readonly Type Vars = typeof(Main).GetNestedType("Vars", BindingFlags.NonPublic);
        /// <summary>
        /// A fresh random folder per test, so RD_Conf.ini, started.txt and the game files never
        /// carry over between tests.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly TextWriter stdout = Console.Out;
        private readonly StringWriter page = new StringWriter();
        private readonly List<string> dialogs = new List<string>();
        /// <summary>
        /// Forms already queued for closing, so the 100 ms timer posts each close only once even
        /// when a form stays open across several ticks.
        /// </summary>
        private readonly HashSet<Form> closing = new HashSet<Form>();
        private readonly System.Threading.Timer closer;
        private Main main;

        static LauncherTests()
        {
            // Mono keeps its emulated registry under the folder this variable names; it is set
            // once for the class, before any test touches the registry.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        }

        public LauncherTests()
        {
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            // These statics are not reset by creating a new Main, so each test starts from a false
            // install flag, an empty server address and a new state timer.
            Vars.GetField("portal_ready").SetValue(null, false);
            Vars.GetField("install_process").SetValue(null, false);
            Vars.GetField("server_ip").SetValue(null, "");
            Vars.GetField("state_timer").SetValue(null, new System.Windows.Forms.Timer());
            // Output is redirected before any Main exists, so no script the page receives is
            // missed.
            Console.SetOut(page);
            closer = new System.Threading.Timer(_ => CloseDialogs(), null, 100, 100);
        }

        public void Dispose()
        {
            // The timer that closes dialogs stops first, then the state timer and the form are
            // disposed, and the original output is restored.
            closer.Dispose();
            ((System.Windows.Forms.Timer)Vars.GetField("state_timer").GetValue(null)).Dispose();
            main?.Dispose();
            Console.SetOut(stdout);
            // Leaves the folder before deleting it together with everything the test wrote.
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Null while the launcher has not written the file, which ChoosingServerCreatesIni waits
        /// on.
        /// </summary>
        private string Ini => File.Exists("RD_Conf.ini") ? File.ReadAllText("RD_Conf.ini") : null;

        private Main Start(params string[] pageCalls)
        {
            Console.SetIn(new StringReader(string.Join("\n", pageCalls)));
            main = new Main();
            main.Show();
            return main;
        }

        private void Ready(params string[] pageCalls)
        {
            // init(true) is queued last, so the caller's calls run first on the same thread; the
            // view counts as ready once play_btn is shown.
            Start(pageCalls.Concat(new[] { "boundAsync.init(true)" }).ToArray());
            Until(() => main.play_btn.Visible);
        }

        private static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 20 ms; DoEvents lets BeginInvoke'd work and WinForms timers run
            // meanwhile, and the test fails after 15 seconds.
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(15), "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Calls the protected OnClick, which raises Click even when the control is hidden or
        /// disabled.
        /// </summary>
        private static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });

        private void CloseDialogs()
        {
            // ToList takes a snapshot, because closing forms changes OpenForms; the lock guards
            // against overlapping timer ticks.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !(f is Main)).ToList())
                lock (closing)
                    if (closing.Add(form))
                        form.BeginInvoke(new Action(() =>
                        {
                            // Mono's message box keeps its text in this field.
                            var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form);
                            lock (dialogs)
                                dialogs.Add((string)text ?? form.Text);
                            // Closing runs on the form's own thread, which ends a modal box's
                            // Show, so the launcher carries on past it.
                            form.Close();
                        }));
        }

        private bool Shown(string dialog)
        {
            lock (dialogs)
                return dialogs.Any(text => text.StartsWith(dialog));
        }

        // A client that writes down the arguments it was started with.
        private string Client()
        {
            var client = Path.Combine(folder, "client.sh");
            // The script records its arguments with a trailing newline from echo, which
            // AssertClientStarted expects.
            File.WriteAllText(client, $"#!/bin/sh\necho \"$@\" > '{folder}/started.txt'\n");
            // Waits for chmod, so the script is executable before the launcher starts it.
            Process.Start(new ProcessStartInfo("chmod", $"+x '{client}'") { UseShellExecute = false }).WaitForExit();
            return client;
        }

        private void Play()
        {
            Ready("boundAsync.server_select(1, \"127.0.0.1:22003\")");
            // Waits until the choice of server 1 is saved, so the click finds a server chosen.
            Until(() => Ini.Contains("server_id = 1"));
            Click(main.play_btn);
        }

        private void AssertClientStarted()
        {
            Until(() => File.Exists("started.txt") && page.ToString().Contains("info('Подключаемся к 127.0.0.1:22003')"));
            // The shell creates started.txt before echo writes to it, so the content is awaited
            // separately.
            Until(() => File.ReadAllText("started.txt") == "mtasa://127.0.0.1:22003\n");
        }

        [Fact]
        public void StartShowsLoadingScreenAndOpensPortal()
        {
            Start();
            // The form fades in; full opacity marks the end of that start-up.
            Until(() => main.Opacity >= 1);

            Assert.True(main.logo_l.Visible && main.loading.Visible);
            Assert.False(main.play_btn.Visible);
            Assert.Equal("https://launcher-portal.example/launcher", main.browser.Address);
            Assert.Same(main.Controls["browser_host"], main.browser.Parent);
            // A model with items: the launcher's handler must empty it, so the portal shows no
            // right-click menu.
            var menu = new MenuModel("Back", "Reload");
            main.browser.MenuHandler.OnBeforeContextMenu(menu);
            Assert.Equal(0, menu.Count);
        }

        [Theory]
        [InlineData("[Main]\nserver_id = 3\n", true)]
        [InlineData("[Main]\nmta_path = x\n", false)]
        [InlineData(null, false)]
        public void PortalReadyShowsMainViewAndSelectsSavedServer(string ini, bool selects)
        {
            if (ini != null)
                File.WriteAllText("RD_Conf.ini", ini);

            Ready();

            Assert.True(new[] { "logo_m", "close_btn", "minimize_btn", "donate_label", "roulette_label", "market_label", "profile_label" }.All(name => main.Controls[name].Visible));
            Assert.False(main.logo_l.Visible || main.loading.Visible);
            // Once the portal is ready, the browser host sits 86 pixels from the top.
            Assert.Equal(86, main.Controls["browser_host"].Location.Y);
            Assert.Equal(selects, page.ToString().Contains("select_server(3)"));
        }

        [Fact]
        public void ChoosingServerCreatesIni()
        {
            Start("boundAsync.server_select(2, \"127.0.0.1:22003\")");

            Until(() => Ini != null);
            // Trim and the removal of carriage returns make the check independent of line endings
            // and the trailing newline.
            Assert.Equal("[Main]\nserver_id = 2", Ini.Trim().Replace("\r", ""));
        }

        [Fact]
        public void ChoosingServerAgainUpdatesIniAndKeepsClientPath()
        {
            File.WriteAllText("RD_Conf.ini", "[Main]\nserver_id = 1\nmta_path = /games/client.exe\n");

            // Called straight on the script object, with no form, so only the INI update is
            // tested; the existing mta_path must survive.
            new Main.JavaScript().server_select(4, "127.0.0.1:22004");

            Assert.Equal("[Main]\nserver_id = 4\nmta_path = /games/client.exe", Ini.Trim().Replace("\r", ""));
        }

        [Fact]
        public void PageMessageShowsMessageBox()
        {
            Start("boundAsync.showMessage(\"Сервер перезапускается\")");

            Until(() => Shown("Сервер перезапускается"));
        }

        [Fact]
        public void PageLinkOpensOnlyWebAddresses()
        {
            var javaScript = new Main.JavaScript();
            // Neither call may throw; only http and https links reach the system.
            javaScript.open_link("file:///etc/passwd");
            javaScript.open_link("javascript:alert(1)");

            // An http(s) link is handed to the system; Mono here has no handler for it and says so.
            Assert.Throws<Win32Exception>(() => javaScript.open_link("https://launcher-portal.example/market"));
        }

        [Fact]
        public void PlayWithoutServerAsksPageToChooseOne()
        {
            Ready();

            Click(main.play_btn);

            Assert.Contains("info('Вы должны выбрать сервер!')", page.ToString());
        }

        [Fact]
        public void PlayStartsSavedClient()
        {
            // The saved server 9 is replaced by Play's choice, so the client must receive the
            // address chosen in the page.
            File.WriteAllText("RD_Conf.ini", $"[Main]\nserver_id = 9\nmta_path = {Client()}\n");

            Play();

            AssertClientStarted();
        }

        [Fact]
        public void PlayWithClientGoneForgetsClientPathAndOffersInstall()
        {
            File.WriteAllText("RD_Conf.ini", "[Main]\nserver_id = 9\nmta_path = /nowhere/client.exe\n");

            Play();

            Until(() => Shown("Ошибка, исполняемый файл не найден!"));
            // The dead client path is dropped, while the server chosen by Play stays.
            Assert.Equal("[Main]\nserver_id = 1", Ini.Trim().Replace("\r", ""));
            // A second click has no client path left, so it offers the install.
            Click(main.play_btn);
            Until(() => Shown("Для того что-бы играть на серверах"));
        }

        [Fact]
        public void PlayWithoutClientPathOffersInstallOrTakesRegistryPath()
        {
            Play();
            Until(() => Shown("Для того что-бы играть на серверах"));

            var client = Client();
            // With no path in the INI, the launcher falls back to this registry value and saves it
            // to the INI.
            Registry.SetValue(Mta.Replace("SOFTWARE", @"SOFTWARE\WOW6432Node"), "Last Run Path", client);
            Click(main.play_btn);

            AssertClientStarted();
            Assert.Contains($"mta_path = {client}", Ini);
        }

        [Fact]
        public void InstallExtractsGameAndRecordsClient()
        {
            var game = Install(archive => File.Copy(Archive(), archive));

            Until(() => Shown("Установка игры завершена!"));
            Assert.True(File.Exists(Path.Combine(game, "RD_MTA", "Multi Theft Auto.exe")) && File.Exists(Path.Combine(game, "RD_GTA", "gta_sa.exe")));
            // Backslash separators show the launcher builds Windows-style paths, even when the
            // test runs on Mono.
            Assert.Equal(game + @"\RD_MTA\Multi Theft Auto.exe", Registry.GetValue(Mta, "Last Run Path", null));
            Assert.Equal(game + @"\RD_GTA", Registry.GetValue(Mta.Replace("1.5", "Common"), "GTA:SA Path", null));
            Assert.Contains($"mta_path = {game}\\RD_MTA\\Multi Theft Auto.exe", Ini);
            AssertInstallEnded(game);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BrokenArchiveIsReportedAndRemoved(bool badEntry)
        {
            // Without badEntry the file is 300 zero bytes and no archive at all; with it, offset
            // 200 falls in the 1000 stored bytes of the first entry, so the archive opens but that
            // entry no longer matches its checksum.
            var game = Install(archive =>
            {
                var bytes = badEntry ? File.ReadAllBytes(Archive()) : new byte[300];
                bytes[200] ^= 0xFF;
                File.WriteAllBytes(archive, bytes);
            });

            Until(() => Shown("Ошибка при установке файлов!"));
            // A failed install must not record a client path.
            Assert.DoesNotContain("mta_path", Ini);
            AssertInstallEnded(game);
        }

        // The game archive: the client and one game file, stored uncompressed.
        private string Archive()
        {
            var path = Path.Combine(folder, "RD_GAME.zip");
            // Entries are stored uncompressed, so the flipped byte in
            // BrokenArchiveIsReportedAndRemoved lands in raw entry data.
            using (var zip = new ZipFile { CompressionLevel = Ionic.Zlib.CompressionLevel.None })
            {
                zip.AddEntry("RD_MTA/Multi Theft Auto.exe", new string('c', 1000));
                zip.AddEntry("RD_GTA/gta_sa.exe", "game");
                zip.Save(path);
            }
            return path;
        }

        // Starts install_game on a downloaded archive, from the state install_init leaves once the download has begun.
        private string Install(Action<string> download)
        {
            var game = Path.Combine(folder, "RD_Game");
            Directory.CreateDirectory(game);
            // The archive is put where the download would leave it, as temp.zip inside the game
            // folder.
            download(Path.Combine(game, "temp.zip"));
            File.WriteAllText("RD_Conf.ini", "[Main]\nserver_id = 1\n");
            Vars.GetField("game_install_path").SetValue(null, game);
            Start();
            Until(() => main.IsHandleCreated);
            // The install flag and the disabled play button are set by hand, as if a download were
            // already running.
            Vars.GetField("install_process").SetValue(null, true);
            main.play_btn.Enabled = false;

            main.install_game();
            return game;
        }

        private void AssertInstallEnded(string game)
        {
            // Whether it succeeds or fails, an install ends with temp.zip deleted, play enabled
            // again and the install flag cleared.
            Until(() => !File.Exists(Path.Combine(game, "temp.zip")));
            Assert.True(main.play_btn.Enabled);
            Assert.False((bool)Vars.GetField("install_process").GetValue(null));
        }

        [Theory]
        [InlineData(true, "Загрузка файлов отменена!")]
        [InlineData(false, "Ошибка при загрузке файлов!")]
        public void FailedDownloadIsReported(bool cancelled, string message)
        {
            Start();

            // The private completion handler is called directly: cancelled with no error, or not
            // cancelled with an error, each expecting its own message.
            typeof(Main).GetMethod("client_DownloadFileCompleted", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(main, new object[] { new System.Net.WebClient(), new AsyncCompletedEventArgs(cancelled ? null : new Exception(), cancelled, null) });

            Until(() => Shown(message));
        }

        [Fact]
        public void CloseAsksWhileInstalling()
        {
            Ready();

            Vars.GetField("install_process").SetValue(null, true);
            Click(main.close_btn);
            // No Until is needed: the modal box blocks the click until the closer records and
            // closes it on the UI thread.
            Assert.True(Shown("Сейчас выполняется установка игры, вы хотите прервать этот процесс?"));
            Assert.False(main.IsDisposed);

            Vars.GetField("install_process").SetValue(null, false);
            Click(main.close_btn);
            // Without an install running, closing asks nothing and the window goes away.
            Until(() => !main.Visible);
        }
    }
}
