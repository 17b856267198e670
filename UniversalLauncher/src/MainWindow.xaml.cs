/*
 * Runs a game launcher window. It reads server settings and news from JSON, keeps one running
 * copy, and hands off to an updater when the remote version differs from the local one. It then
 * keeps the game folder under bin\resources in step with a remote check file and launches
 * samp.exe. The constructor fixes the start order: LoadSetting, OnStartGetUpdate,
 * InitializeComponent, then news, registry-backed settings and the server player count. Pressing
 * Start goes to FindeGamesFile. That method either runs a full archive download
 * (StartDonwloadGame, then UnzipArchive) or queues optional packs in the static downloadInfo list,
 * which StartDonwloadFileSettings fetches. Shared state is IsCheckGame, IsChangeSetting,
 * CLIENT_GARPHIS and the static Checked flags, which mirror values under the user's registry key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Newtonsoft.Json;
using SampQueryApi;

namespace Universal_Launcher
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Filled by LoadSetting from the settings JSON, and empty until that succeeds. Start joins
        /// it with PORT_CONNECT as "ip:port" on the samp.exe command line.
        /// </summary>
        private string IP_CONNECT = "";
        
        /// <summary>
        /// Zero until LoadSetting runs. LoadOnline uses it for the server query, and Start uses it
        /// for the launch argument.
        /// </summary>
        private int PORT_CONNECT;

        /// <summary>
        /// URL_GAMES is the full game archive fetched by StartDonwloadGame. FindeGamesFile compares
        /// the text at URL_CHECK_GAMES with the local check.txt to decide between launching,
        /// patching and a full reinstall.
        /// </summary>
        private string URL_GAMES = SettingsLauncher.Settings.url;
        private string URL_CHECK_GAMES = SettingsLauncher.Settings.url_check;

        /// <summary>
        /// Archive URLs for the optional packs. FindeGamesFile queues the HD and winter ones into
        /// downloadInfo by graphics choice, and CheckFilesSettings queues NewSounds and TimeCycle
        /// by their toggles.
        /// </summary>
        private static string URL_HD = SettingsLauncher.Settings.url_garphis_hd;
        private static string URL_SNOW = SettingsLauncher.Settings.url_garphis_winter;
        private static string URL_NewSounds = SettingsLauncher.Settings.url_garphis_NewSounds;
        private static string URL_TimeCycle = SettingsLauncher.Settings.url_garphis_TimeCycle;

        /// <summary>
        /// Gets the same server IP as IP_CONNECT in LoadSetting. LoadOnline uses it for the status
        /// query.
        /// </summary>
        private string IP_SAMPQUERY = "";

        //New Urls
        private string URL_INST = "";
        /// <summary>
        /// Link targets set by LoadSetting and opened through the shell by the matching button
        /// handlers. If settings failed to load they stay empty, Process.Start throws, and the
        /// handler only logs it.
        /// </summary>
        private string URL_SITE = "";
        private string URL_FORUM = "";
        private string URL_DS = "";
        private string URL_TG = "";
        private string URL_YT = "";

        //Urls news
        private string WEB_PATH_VERSION = "";
        /// <summary>
        /// Image URLs for the three news tiles. The constructor downloads them one after another.
        /// </summary>
        private string URL_IMGNEWS1 = SettingsLauncher.NewsLauncher.url_link_img_news1;
        private string URL_IMGNEWS2 = SettingsLauncher.NewsLauncher.url_link_img_news2;
        private string URL_IMGNEWS3 = SettingsLauncher.NewsLauncher.url_link_img_news3;

        /// <summary>
        /// Filled by LoadTextNews from the news JSON and opened by ButtonNews1 to ButtonNews3.
        /// </summary>
        private string URL_LINK_NEWS1 = "";
        private string URL_LINK_NEWS2 = "";
        private string URL_LINK_NEWS3 = "";

        /// <summary>
        /// Points to a JSON document whose text1..text3 and linknews1..linknews3 fields feed the
        /// news tiles.
        /// </summary>
        private string URL_TEXTNEWS = SettingsLauncher.NewsLauncher.url_link_text_news;

        /// <summary>
        /// Shown in verText and compared by exact string equality with WEB_PATH_VERSION in
        /// VersionTopical.
        /// </summary>
        private string LAUNCHER_VERSION = SettingsLauncher.Launcher.app_version;

        /// <summary>
        /// Taken from the Eventsx2 flag of the server settings. It is false when settings fail to
        /// load, so the banner then stays hidden.
        /// </summary>
        bool EVENTX2;

        /// <summary>
        /// 1, 2 and 3 match the "standart", "hd" and "snow" tags in Button_Graphihs. The value is
        /// stored as the Garphis registry value and read back by SetDirGta. IsExistGarphis and
        /// StartDonwloadFileSettings read it to keep only the chosen pack folder.
        /// </summary>
        private int CLIENT_GARPHIS = 1; //def client garphis

        /// <summary>
        /// These statics mirror registry values of the same names and the check boxes. SetDirGta
        /// replaces them at startup. Its defaults for missing values, which ButtonReinstall and
        /// FindeGamesFile also use, set NormalMapFix, StreamMemFixflickr and SkyBoxSun to true,
        /// unlike these initializers.
        /// </summary>
        private static bool CheckedNewSounds = false;
        private static bool CheckedWideScreenFix = true;
        private static bool CheckedNormalMapFix = false;
        private static bool CheckedStreamMemFixflickr = false;
        private static bool CheckedSkyBoxSun = false;
        private static bool CheckedTimeCycle = false;

        /// <summary>
        /// IsCheckGame becomes true only after check.txt matches the server or a full download and
        /// extraction succeeds. It gates the settings handlers and direct launching.
        /// IsChangeSetting marks a settings change so that the next Start press re-runs
        /// FindeGamesFile.
        /// </summary>
        private bool IsCheckGame = false;
        private bool IsChangeSetting = false;

        /// <summary>
        /// Runs the whole startup synchronously on the UI thread, including several blocking web
        /// requests, before the window is shown.
        /// </summary>
        public MainWindow()
        {
            try
            {
                // The list includes this process, so a count above one means another launcher with
                // the same process name is already running.
                if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                {
                    MessageBox.Show("Лаунчер вже запущено!", "Launcher");
                    // Environment.Exit ends the process at once, so the return after it is not
                    // reached.
                    Environment.Exit(0); //close launcher
                    return;
                }

                // Must come before OnStartGetUpdate because it fills WEB_PATH_VERSION. It runs
                // before InitializeComponent, so it only sets fields and touches no controls.
                LoadSetting();

                // May start the updater and exit before any UI is built. If the version matches or
                // is unknown, startup continues.
                OnStartGetUpdate();
                   
                // Creates the named XAML controls. Every line below that uses ex2, verText,
                // imgNews1..3, nick or the check boxes depends on this call.
                InitializeComponent();

                // Hidden by default. Eventsx makes it visible only when EVENTX2 is true.
                ex2.Visibility = Visibility.Hidden;
                
                // Shows the x2 event banner when the server settings flag it.
                Eventsx(EVENTX2); // Events x2 samp

                // Fills the news tiles' text and link fields from the news JSON.
                LoadTextNews();

                // Shows the local launcher version in the window.
                verText.Text = LAUNCHER_VERSION;

                // Each of the three tiles has its own try, so one failed image download is logged
                // without stopping the others. The downloads are synchronous and delay the window
                // by their combined time.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        switch (i)
                        {
                            //download img news 1
                            case 0:
                                System.Net.WebClient wc0 = new System.Net.WebClient();
                                byte[] raw_new0 = wc0.DownloadData(URL_IMGNEWS1);
                                BitmapImage imageNew0 = new BitmapImage();
                                imageNew0.BeginInit();
                                // The downloaded bytes are wrapped in a MemoryStream and handed to
                                // the BitmapImage as its source between BeginInit and EndInit.
                                imageNew0.StreamSource = new System.IO.MemoryStream(raw_new0);
                                imageNew0.EndInit();
                                imgNews1.Source = imageNew0;
                                break;

                            //download img news 2
                            case 1:
                                System.Net.WebClient wc1 = new System.Net.WebClient();
                                byte[] raw_new1 = wc1.DownloadData(URL_IMGNEWS2);
                                BitmapImage imageNew1 = new BitmapImage();
                                imageNew1.BeginInit();
                                imageNew1.StreamSource = new System.IO.MemoryStream(raw_new1);
                                imageNew1.EndInit();
                                imgNews2.Source = imageNew1;
                                break;

                            //download img news 3
                            case 2:
                                System.Net.WebClient wc2 = new System.Net.WebClient();
                                byte[] raw_new2 = wc2.DownloadData(URL_IMGNEWS3);
                                BitmapImage imageNew2 = new BitmapImage();
                                imageNew2.BeginInit();
                                imageNew2.StreamSource = new System.IO.MemoryStream(raw_new2);
                                imageNew2.EndInit();
                                imgNews3.Source = imageNew2;
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure here only loses this one tile's image.
                        LogsWriter($"Помилка відправлена у MainWindow | Суть помилки: {ex}");
                    }
                }

                // Runs after InitializeComponent because it fills the nick box and check boxes
                // from the registry.
                SetDirGta();

                // Runs last because it needs IP_SAMPQUERY and PORT_CONNECT from LoadSetting. If
                // the query fails, the online text keeps its XAML default.
                LoadOnline();
            }
            catch (Exception ex)
            {
                // A failure anywhere in startup is only logged. The window still opens with
                // whatever was set before the exception.
                LogsWriter($"Помилка відправлена у MainWindow | Суть помилки: {ex}");
            }
        }

        //Download online
        private async void LoadOnline()
        {
            try
            {
                // There is no await, so the query runs synchronously on the UI thread. "in" passes
                // the IP string as a read-only reference argument.
                SampServerInfoData info = new SampQuery(in IP_SAMPQUERY, PORT_CONNECT).GetServerInfo();
                // For example, 37 players of 500 slots show as "37/500".
                online.Text = info.Players + "/" + info.MaxPlayers;
            }
            catch (Exception e)
            {
                LogsWriter($"Помилка відправлена у LoadOnline | Суть помилки: {e}");
            }
        }

        /// <summary>
        /// Toggles the graphics choice panel between visible and hidden on each press.
        /// </summary>
        private void Button_OpenborderGarphis(object sender, RoutedEventArgs e)
        {
            if (borderGarphis.Visibility == Visibility.Visible)
            {
                borderGarphis.Visibility = Visibility.Hidden;
            }
            else
            {
                borderGarphis.Visibility = Visibility.Visible;
            }
        }

        private void Button_Graphihs(object sender, RoutedEventArgs e)
        {
            // Tag holds "standart", "hd" or "snow". A sender that is not a Button, or a missing
            // Tag, returns without changing anything.
            var button = sender as Button;
            if (button == null)
            {
                return;
            }

            var clientGraphihs = button.Tag as string;
            if (clientGraphihs == null)
            {
                return;
            }

            // Before the game has been checked this session, no choice is stored. The settings
            // panel closes and the user is told to check the game first.
            if (!IsCheckGame)
            {
                settings.Visibility = Visibility.Hidden;
                info.Text = "Для початку необхідно перевірити гру!";
                return;
            }

            // An unknown tag leaves CLIENT_GARPHIS unchanged, but the code below still marks a
            // change and rewrites the registry value.
            switch (clientGraphihs)
            {
                case "standart":
                    CLIENT_GARPHIS = 1;
                    break;

                case "hd":
                    CLIENT_GARPHIS = 2;
                    break;

                case "snow":
                    CLIENT_GARPHIS = 3;
                    break;
            }

            // Makes the next Start press run FindeGamesFile, which downloads the chosen pack or
            // deletes the others.
            IsChangeSetting = true;

            // HKEY_USERS\<current user SID>\Software\... is the same key the current user sees
            // under HKEY_CURRENT_USER. CreateSubKey opens it if it exists and creates it
            // otherwise.
            string key = WindowsIdentity.GetCurrent().User.Value + @"\Software\AltelixRP Launcher";
            RegistryKey rkSettingLauncher = Registry.Users.CreateSubKey(key);
            // An int is stored as a DWORD, which SetDirGta later unboxes directly as int.
            rkSettingLauncher.SetValue("Garphis", CLIENT_GARPHIS);
            rkSettingLauncher.Close();
        }

        /// <summary>
        /// Enables or disables a file under bin\resources by renaming it. With true, name.altelix
        /// is renamed back to name; with false, name gets the .altelix suffix. For example, false
        /// with "flickr.asi" turns bin\resources\flickr.asi into flickr.asi.altelix. The path
        /// argument is concatenated without a separator, so it must end in a backslash; empty means
        /// bin\resources itself. File.Move does not overwrite, so if both names exist the move
        /// throws to the caller.
        /// </summary>
        public void ChangeFileSetting(bool typeFile, string nameFile, string path = "")
        {
            string bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin\\resources\\" + path);
            if (typeFile)
            {
                if (File.Exists(bin + nameFile + ".altelix"))
                {
                    File.Move(bin + nameFile + ".altelix", bin + nameFile);
                }
            }
            else
            {
                if (File.Exists(bin + nameFile))
                {
                    File.Move(bin + nameFile, bin + nameFile + ".altelix");
                }
            }
        }

        /// <summary>
        /// Handles every setting check box by its Tag. It reads the new state from the named check
        /// box, stores it in the static flag and the registry, and for .asi-based options renames
        /// the files immediately. NewSounds and TimeCycle only store their flag; their folders are
        /// fetched or deleted later by CheckFilesSettings.
        /// </summary>
        private void Button_enabledFile(object sender, RoutedEventArgs e)
        {
            var button = sender as CheckBox;
            if (button == null)
            {
                return;
            }

            var clientFile = button.Tag as string;
            if (clientFile == null)
            {
                return;
            }

            if (!IsCheckGame)
            {
                settings.Visibility = Visibility.Hidden;
                info.Text = "Для початку необхідно перевірити гру!";
                // The click has already flipped IsChecked, so negating the nullable value puts the
                // box back to its previous state.
                button.IsChecked = !button.IsChecked;
                return;
            }

            // Opened once here and closed after the switch, whichever case ran.
            string key = WindowsIdentity.GetCurrent().User.Value + @"\Software\AltelixRP Launcher";
            RegistryKey rkSettingLauncher = Registry.Users.CreateSubKey(key);

            switch (clientFile)
            {
                case "NewSounds":
                    CheckedNewSounds = NewSounds.IsChecked.Value;
                    rkSettingLauncher.SetValue("NewSounds", CheckedNewSounds);
                    break;

                case "WideScreenFix":
                    CheckedWideScreenFix = WideScreenFix.IsChecked.Value;
                    rkSettingLauncher.SetValue("WideScreenFix", CheckedWideScreenFix);
                    ChangeFileSetting(CheckedWideScreenFix, "sa_widescreenfix_lite.asi");
                    break;

                case "NormalMapFix":
                    CheckedNormalMapFix = NormalMapFix.IsChecked.Value;
                    rkSettingLauncher.SetValue("NormalMapFix", CheckedNormalMapFix);
                    ChangeFileSetting(CheckedNormalMapFix, "normalmapfix.asi");
                    break;

                case "StreamMemFixflickr":
                    CheckedStreamMemFixflickr = StreamMemFixflickr.IsChecked.Value;
                    rkSettingLauncher.SetValue("StreamMemFixflickr", CheckedStreamMemFixflickr);
                    ChangeFileSetting(CheckedStreamMemFixflickr, "flickr.asi");
                    // One toggle controls both files, so they are always renamed together.
                    ChangeFileSetting(CheckedStreamMemFixflickr, "StreamMemFix.asi");
                    break;

                case "SkyBoxSun":
                    CheckedSkyBoxSun = SkyBoxSun.IsChecked.Value;
                    rkSettingLauncher.SetValue("SkyBoxSun", CheckedSkyBoxSun);
                    ChangeFileSetting(CheckedSkyBoxSun, "RealSkybox.SA.asi");
                    break;

                case "TimeCycle":
                    CheckedTimeCycle = TimeCycle.IsChecked.Value;
                    rkSettingLauncher.SetValue("TimeCycle", CheckedTimeCycle);
                    break;
            }

            // Set for any tag, including one no case matched, so the next Start press always
            // re-checks files.
            IsChangeSetting = true;
            rkSettingLauncher.Close();
        }

        private void Button_settingOpen(object sender, RoutedEventArgs e)
        {
            settings.Visibility = Visibility.Visible;
        }

        private void Button_settingClose(object sender, RoutedEventArgs e)
        {
            settings.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets every stored setting to the reinstall defaults, writes them to the registry and
        /// starts a full game download. It does not test IsCheckGame. No .asi files are renamed
        /// here, because the full download replaces the resources folder.
        /// </summary>
        private void ButtonReinstall(object sender, RoutedEventArgs e)
        {
            string key = WindowsIdentity.GetCurrent().User.Value + @"\Software\AltelixRP Launcher";
            RegistryKey rkSettingLauncher = Registry.Users.CreateSubKey(key);

            CLIENT_GARPHIS = 1; //def client garphis
            rkSettingLauncher.SetValue("Garphis", CLIENT_GARPHIS);

            CheckedNewSounds = false;
            rkSettingLauncher.SetValue("NewSounds", CheckedNewSounds);
            // Updates the check box shown to the user so it matches the reset value.
            ChangeToggleButton(NewSounds, CheckedNewSounds);

            CheckedWideScreenFix = true;
            rkSettingLauncher.SetValue("WideScreenFix", CheckedWideScreenFix);
            ChangeToggleButton(WideScreenFix, CheckedWideScreenFix);

            CheckedNormalMapFix = true;
            rkSettingLauncher.SetValue("NormalMapFix", CheckedNormalMapFix);
            ChangeToggleButton(NormalMapFix, CheckedNormalMapFix);

            CheckedStreamMemFixflickr = true;
            rkSettingLauncher.SetValue("StreamMemFixflickr", CheckedStreamMemFixflickr);
            ChangeToggleButton(StreamMemFixflickr, CheckedStreamMemFixflickr);

            CheckedSkyBoxSun = true;
            rkSettingLauncher.SetValue("SkyBoxSun", CheckedSkyBoxSun);
            ChangeToggleButton(SkyBoxSun, CheckedSkyBoxSun);

            CheckedTimeCycle = false;
            rkSettingLauncher.SetValue("TimeCycle", CheckedTimeCycle);
            ChangeToggleButton(TimeCycle, CheckedTimeCycle);
            rkSettingLauncher.Close();

            // These stay disabled until the completion handler in StartDonwloadGame re-enables
            // them.
            startGame.IsEnabled = false;
            settingsBtn.IsEnabled = false;
            settings.Visibility = Visibility.Hidden;

            StartDonwloadGame();
        }

        /// <summary>
        /// On a version mismatch, looks for UpdaterLauncher.exe next to the launcher. If it is
        /// missing, the paths are logged and startup continues on the old version; otherwise the
        /// updater is started and the launcher exits without waiting for it.
        /// </summary>
        public void OnStartGetUpdate()
        {
            if (!VersionTopical())
            {
                string dirc1 = AppDomain.CurrentDomain.BaseDirectory;
                // The grandparent of the base directory is only written into the log message
                // below.
                string dirc1out = Directory.GetParent(Directory.GetParent(dirc1).FullName).FullName;
                string UpdaterLauncher = Path.Combine(dirc1, "UpdaterLauncher.exe");
                if (!File.Exists(UpdaterLauncher))
                {
                    LogsWriter($"Помилка відправлена у OnStartGetUpdate | Суть помилки: Файл не знайдено, шлях:{UpdaterLauncher} Шлях до:{dirc1} Шлях після:{dirc1out}");
                    return;
                }

                // UseShellExecute false starts the executable directly rather than through the
                // shell.
                ProcessStartInfo ps = new ProcessStartInfo(UpdaterLauncher) { UseShellExecute = false };
                Process.Start(ps); //start updater
                Environment.Exit(0); //close launcher
            }
        }

        /// <summary>
        /// Returns true when no remote version is known, so a failed settings download never
        /// triggers an update. Otherwise it compares the strings exactly: "1.0.3" against "1.0.4"
        /// gives false, and "1.0" against "1.0.0" is also false.
        /// </summary>
        public bool VersionTopical()
        {
            bool verify = true;
            if (string.IsNullOrEmpty(WEB_PATH_VERSION))
            {
                LogsWriter("Помилка відправлена у VersionTopical | Суть помилки: не вийшло отримати актуальну версію лаунчера!");
                return verify;
            }

            if (LAUNCHER_VERSION == WEB_PATH_VERSION)
            {
                verify = true;
            }
            else
            {
                verify = false;
            }

            return verify;
        }

        //Load setting launcher//
        public void LoadSetting()
        {
            try
            {
                WebClient wc = new WebClient();
                SettingsLauncher.FileItemSettings serverSettings = JsonConvert.DeserializeObject<SettingsLauncher.FileItemSettings>(wc.DownloadString(SettingsLauncher.Settings.url_settings_json));
                if (serverSettings == null)
                {
                    LogsWriter("Помилка відправлена у LoadSetting | Суть помилки: fileInfoList видав значення null");
                }

                // The same server address serves both the game connection and the status query.
                IP_CONNECT = serverSettings.Ip;
                IP_SAMPQUERY = serverSettings.Ip;
                PORT_CONNECT = serverSettings.Port;

                URL_INST = serverSettings.LinkINST;
                URL_TG = serverSettings.LinkTg;
                URL_DS = serverSettings.LinkDs;
                URL_YT = serverSettings.LinkYt;
                URL_FORUM = serverSettings.LinkForum;
                URL_SITE = serverSettings.LinkSite;

                EVENTX2 = serverSettings.Eventsx2;
        
                //Update
                WEB_PATH_VERSION = serverSettings.PathVersion;
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у LoadSetting | Суть помилки: {ex}");
            }
        }

        //Load new set
        public void LoadTextNews()
        {
            try
            {
                WebClient wc = new WebClient();
                FileItem news = JsonConvert.DeserializeObject<FileItem>(wc.DownloadString(URL_TEXTNEWS));
                if (news == null)
                {
                    return;
                }
            
                textNews1.Text = news.text1;
                URL_LINK_NEWS1 = news.linknews1;

                textNews2.Text = news.text2;
                URL_LINK_NEWS2 = news.linknews2;

                textNews3.Text = news.text3;
                URL_LINK_NEWS3 = news.linknews3;
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у LoadTextNews | Суть помилки: {ex}");
            }
        }

        //Console writer Logs
        public static void LogsWriter(string text)
        {
            DateTime current = DateTime.Now; //get currentDate
            string currentDate = current.ToShortDateString(); //convert
            string currentTime = current.ToShortTimeString(); //convert
            Console.WriteLine("Current Date: " + currentDate); //test
            Console.WriteLine("Current Time: " + currentTime); //test
            using (StreamWriter writer = new StreamWriter("logs.log", true)) //records to file
            {
                // The format is "[time - date]: text". The trailing "\n" plus WriteLine's own
                // newline leaves a blank line between entries.
                writer.WriteLine("[" + currentTime + " - " + currentDate + "]: " + text + "\n");
                writer.Close(); //close writer
            }
        }

        /// <summary>
        /// When the flag is false it returns, leaving the banner hidden as set in the constructor.
        /// When true it shows ex2 and builds two coloured runs.
        /// </summary>
        public void Eventsx(bool even)
        {
            try
            {
                if (even)
                {
                    ex2.Visibility = Visibility.Visible;
                }
                else
                {
                    return;
                }
                Span simpletext = new Span();

                Run run = new Run("Діє ");
                run.Foreground = (Brush)new BrushConverter().ConvertFromString("#ffffff");
                simpletext.Inlines.Add(run);

                Run boldtext = new Run("x2");
                boldtext.Foreground = (Brush)new BrushConverter().ConvertFromString("#ffae00");
                simpletext.Inlines.Add(boldtext);

                // TextRange.Text yields only the plain characters of both runs, so ex2 receives
                // their joined text and the brushes set above do not carry over.
                ex2.Text = new TextRange(simpletext.ContentStart, simpletext.ContentEnd).Text;
            }
            catch(Exception ex)
            {
                LogsWriter($"Помилка відправлена у Eventsx | Суть помилки: {ex}");
            }
        }


        /// <summary>
        /// Sets a check box without letting any exception escape, for example a null box.
        /// </summary>
        private void ChangeToggleButton(CheckBox toggleButton, bool toggle) //Change toggle button
        {
            try
            {
                toggleButton.IsChecked = toggle;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the launcher's own gta_sa.exe path into the SAMP registry key so the client uses
        /// the game under bin\resources. It puts the saved PlayerName into the nick box. For each
        /// setting, it loads the stored value or writes the default when the value is absent. Any
        /// exception stops the remaining settings from loading and is logged.
        /// </summary>
        private void SetDirGta()//Directory gta_sa
        {
            try
            {
                string bin = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"bin\resources\gta_sa.exe");

                string SID = WindowsIdentity.GetCurrent().User.Value;

                string keyRestart = SID + @"\Software\SAMP";
                RegistryKey rkGTASA = Registry.Users.CreateSubKey(keyRestart);
                rkGTASA.SetValue("gta_sa_exe", bin);

                // Convert.ToString of a missing value returns an empty string, so a first run
                // leaves the nick box empty. Start then refuses to launch.
                nick.Text = Convert.ToString(rkGTASA.GetValue("PlayerName")); //set player nick

                rkGTASA.Close();

                string key = SID + @"\Software\AltelixRP Launcher";
                RegistryKey rkSettingLauncher = Registry.Users.CreateSubKey(key);

                if (rkSettingLauncher.GetValue("Garphis") != null) //Garphis
                {
                    // The unboxing cast expects the DWORD written by SetValue(int). A value of
                    // another registry kind throws here, and the catch below skips every later
                    // setting.
                    CLIENT_GARPHIS = (int)rkSettingLauncher.GetValue("Garphis"); //set garphis
                }
                else
                {
                    rkSettingLauncher.SetValue("Garphis", CLIENT_GARPHIS); //set garphis by def
                }

                if (rkSettingLauncher.GetValue("NewSounds") != null)
                {
                    // RegistryKey.SetValue stores a bool as the string "True" or "False", which
                    // Convert.ToBoolean parses back. For example, the value "False" gives false
                    // and unticks the box.
                    CheckedNewSounds = Convert.ToBoolean(rkSettingLauncher.GetValue("NewSounds"));
                    ChangeToggleButton(NewSounds, CheckedNewSounds);
                }
                else
                {
                    CheckedNewSounds = false;
                    rkSettingLauncher.SetValue("NewSounds", CheckedNewSounds);
                    ChangeToggleButton(NewSounds, CheckedNewSounds);
                }

                if (rkSettingLauncher.GetValue("WideScreenFix") != null)
                {
                    CheckedWideScreenFix = Convert.ToBoolean(rkSettingLauncher.GetValue("WideScreenFix"));
                    ChangeToggleButton(WideScreenFix, CheckedWideScreenFix);
                }
                else
                {
                    // Fresh-install defaults: the widescreen, normal map, stream memory and skybox
                    // fixes are on, and NewSounds and TimeCycle are off.
                    CheckedWideScreenFix = true;
                    rkSettingLauncher.SetValue("WideScreenFix", CheckedWideScreenFix);
                    ChangeToggleButton(WideScreenFix, CheckedWideScreenFix);
                }

                if (rkSettingLauncher.GetValue("NormalMapFix") != null)
                {
                    CheckedNormalMapFix = Convert.ToBoolean(rkSettingLauncher.GetValue("NormalMapFix"));
                    ChangeToggleButton(NormalMapFix, CheckedNormalMapFix);
                }
                else
                {
                    CheckedNormalMapFix = true;
                    rkSettingLauncher.SetValue("NormalMapFix", CheckedNormalMapFix);
                    ChangeToggleButton(NormalMapFix, CheckedNormalMapFix);
                }

                if (rkSettingLauncher.GetValue("StreamMemFixflickr") != null)
                {
                    CheckedStreamMemFixflickr = Convert.ToBoolean(rkSettingLauncher.GetValue("StreamMemFixflickr"));
                    ChangeToggleButton(StreamMemFixflickr, CheckedStreamMemFixflickr);
                }
                else
                {
                    CheckedStreamMemFixflickr = true;
                    rkSettingLauncher.SetValue("StreamMemFixflickr", CheckedStreamMemFixflickr);
                    ChangeToggleButton(StreamMemFixflickr, CheckedStreamMemFixflickr);
                }

                if (rkSettingLauncher.GetValue("SkyBoxSun") != null)
                {
                    CheckedSkyBoxSun = Convert.ToBoolean(rkSettingLauncher.GetValue("SkyBoxSun"));
                    ChangeToggleButton(SkyBoxSun, CheckedSkyBoxSun);
                }
                else
                {
                    CheckedSkyBoxSun = true;
                    rkSettingLauncher.SetValue("SkyBoxSun", CheckedSkyBoxSun);
                    ChangeToggleButton(SkyBoxSun, CheckedSkyBoxSun);
                }

                if (rkSettingLauncher.GetValue("TimeCycle") != null)
                {
                    CheckedTimeCycle = Convert.ToBoolean(rkSettingLauncher.GetValue("TimeCycle"));
                    ChangeToggleButton(TimeCycle, CheckedTimeCycle);
                }
                else
                {
                    CheckedTimeCycle = false;
                    rkSettingLauncher.SetValue("TimeCycle", CheckedTimeCycle);
                    ChangeToggleButton(TimeCycle, CheckedTimeCycle);
                }
                // Closed only on the normal path. After an exception above, the key is left for
                // the garbage collector.
                rkSettingLauncher.Close();
            }
            catch (Exception e)
            {
                LogsWriter($"Помилка відправлена у SetDirGta | Суть помилки: {e}");
            }
        }

        /// <summary>
        /// This and the following link handlers open their URL through the shell with
        /// UseShellExecute true. An empty or invalid link throws and is only logged.
        /// </summary>
        private void ButtonINST(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(URL_INST) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у ButtonVK | Суть помилки: {ex}");
            }
        }

        private void ButtonNews1(object sender, RoutedEventArgs e)
        {
            try
            {
                // URL_LINK_NEWS1 is empty when LoadTextNews failed, so the press is then only
                // logged.
                Process.Start(new ProcessStartInfo(URL_LINK_NEWS1) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у ButtonDS | Суть помилки: {ex}");
            }
        }

        private void ButtonNews2(object sender, RoutedEventArgs e)
        {

            try
            {
                Process.Start(new ProcessStartInfo(URL_LINK_NEWS2) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у ButtonDS | Суть помилки: {ex}");
            }
        }

        private void ButtonNews3(object sender, RoutedEventArgs e)
        {

            try
            {
                Process.Start(new ProcessStartInfo(URL_LINK_NEWS3) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у ButtonDS | Суть помилки: {ex}");
            }
        }

        private void ButtonDS(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(URL_DS) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у ButtonDS | Суть помилки: {ex}");
            }
        }

        private void ButtonTG(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(URL_TG) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у ButtonTG | Суть помилки: {ex}");
            }
        }

        private void ButtonSITE(object sender, RoutedEventArgs e)
        {
            try
            {
                    Process.Start(new ProcessStartInfo(URL_SITE) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у ButtonSITE | Суть помилки: {ex}");
            }
        }

        private void ButtonYT(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(URL_YT) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у ButtonYT | Суть помилки: {ex}");
            }
        }

        private void ButtonFORUM(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(URL_FORUM) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у ButtonFORUM | Суть помилки: {ex}");
            }
        }

        /// <summary>
        /// The window has its own close, minimize and drag controls, and these handlers back them.
        /// </summary>
        private void Windows_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Windows_Rollup(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void Windows_DragMove(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Lets the user drag the window by the element this mouse-down handler is attached to.
            DragMove();
        }

        /// <summary>
        /// Disables both buttons first. Every path below must re-enable them once the launch, check
        /// or download ends.
        /// </summary>
        private void ButtonStartGame(object sender, RoutedEventArgs e)
        {
            startGame.IsEnabled = false;
            settingsBtn.IsEnabled = false;

            // Launches directly only when this session has already verified the files and no
            // setting changed since. Otherwise it re-runs the check, which may download or delete
            // files.
            if (IsCheckGame && !IsChangeSetting) //Проверяет правда ли файлы лаунчера были изменены и соответствуют новой версии лаунчера
            {
                Start();
            }
            else
            {
                FindeGamesFile();
            }
        }

        /// <summary>
        /// Downloads the full game archive to game.zip in the base directory. When done, it wipes
        /// bin\resources except two font files and extracts the archive there. Any error is logged,
        /// and a successful extraction sets IsCheckGame so the next press can launch directly.
        /// </summary>
        private void StartDonwloadGame()
        {
            try
            {
                startGame.Content = "Очікування..";
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                string bin1 = Path.Combine(bin, @"bin\resources\");
                WebClient webclient = new WebClient();
                string filePath = Path.Combine(bin, "game.zip");

                Uri link = new Uri(URL_GAMES); //Create uri URL
                
                // The download starts before the handlers are attached. WebClient raises its
                // events through the UI thread's message queue, so they run after this method
                // returns and may update controls directly.
                webclient.DownloadFileAsync(link, filePath); //Download file
                //Track the progress of the download game
                webclient.DownloadProgressChanged += (s, e) =>
                {
                    progress1.Value = e.ProgressPercentage;
                    // Bytes are shown in megabytes: 52428800 received bytes become "50.00 МБ".
                    info.Text = "Завантаження гри!  " + (Convert.ToDouble(e.BytesReceived) / 1024d / 1024d).ToString("0.00") + " МБ  /  " + (Convert.ToDouble(e.TotalBytesToReceive) / 1024d / 1024d).ToString("0.00") + " МБ";
                    // The percentage comes from raw byte counts: 26214400 of 52428800 gives 50,
                    // shown as "50%" with no decimals.
                    var myProcent = (Convert.ToDouble(e.BytesReceived) / Convert.ToDouble(e.TotalBytesToReceive) * 100d);
                    infoProcent.Text = $"{myProcent:F0}" + "%";
                };

                //After the game is downloaded
                webclient.DownloadFileCompleted += (s, e) =>
                {
                    progress1.Value = 0;

                    webclient.Dispose(); //clearing

                    //Clear files, only when the game was downloaded
                    bool IsFileTtf = false;
                    // The download counts as successful only if there is no error and it was not
                    // cancelled.
                    bool IsDownloaded = e.Error == null && !e.Cancelled;
                    if (!IsDownloaded)
                    {
                        LogsWriter($"Помилка відправлена у StartDonwloadGame | Суть помилки: {e.Error}");
                    }
                    else if (Directory.Exists(bin1))
                    {
                        // Deletes every file under bin\resources in all subfolders, but not the
                        // folders. The two .ttf fonts are kept. IsFileTtf records whether either
                        // font was found, so that UnzipArchive skips extracting those names.
                        string[] fileNames = Directory.GetFiles(bin1, "*.*", SearchOption.AllDirectories);
                        {
                            foreach (var t in fileNames)
                            {
                                if (Path.GetFileName(t) == "gtaweap3.ttf" || Path.GetFileName(t) == "sampaux3.ttf")
                                {
                                    IsFileTtf = true;
                                    continue;
                                }
                                File.Delete(t); //Clear all files
                                LogsWriter("Видаляє файл: " + t);
                            }
                        }
                    }

                    info.Text = "Розпакування...";
                    // Extraction is attempted only after a successful download. The archive is
                    // deleted either way; File.Delete does not throw when the file is missing.
                    IsCheckGame = IsDownloaded && UnzipArchive(filePath, bin1, IsFileTtf); //Extracting from a downloaded game archive
                    File.Delete(filePath);
                
                    // Whatever the result, the button text and both buttons are restored so the
                    // user can retry.
                    info.Text = IsCheckGame ? "Завантаження гри завершено! Приємної гри!" : "Помилка завантаження гри! Спробуйте ще раз.";
                    startGame.Content = "Грати";
                    startGame.IsEnabled = true;
                    settingsBtn.IsEnabled = true;

                    webclient.Dispose();
                };
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у StartDonwloadGame | Суть помилки: {ex}");
            }
        }

        /// <summary>
        /// Extracts every entry whose resolved path stays under outputDirectory and overwrites
        /// existing files. It returns false on any exception, and files already written stay in
        /// place. The root gets a trailing separator so that a sibling such as "resources2" cannot
        /// pass the prefix test.
        /// </summary>
        public bool UnzipArchive(string archiveFilePath, string outputDirectory, bool IsFileTtf)
        {
            try
            {
                string outputRoot = Path.GetFullPath(outputDirectory);
                if (!outputRoot.EndsWith(Path.DirectorySeparatorChar))
                {
                    outputRoot += Path.DirectorySeparatorChar;
                }

                using (ZipArchive archive = ZipFile.OpenRead(archiveFilePath))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // && binds tighter than ||, so an entry is extracted when no fonts were
                        // kept or its name is neither font. With IsFileTtf true,
                        // "fonts/gtaweap3.ttf" has Name "gtaweap3.ttf" and is skipped.
                        if (!IsFileTtf || entry.Name != "gtaweap3.ttf" && entry.Name != "sampaux3.ttf")
                        {
                            string destinationPath = Path.GetFullPath(Path.Combine(outputDirectory, entry.FullName));

                            // An entry like "..\x.exe" resolves to the parent of the root, fails
                            // this prefix test, and is logged and skipped instead of written
                            // outside the folder.
                            if (!destinationPath.StartsWith(outputRoot, StringComparison.OrdinalIgnoreCase))
                            {
                                LogsWriter("Пропущено запис архіву поза каталогом розпакування: " + entry.FullName);
                                continue;
                            }

                            // Zip directory entries end in "/" and carry no data, so only the
                            // folder is created.
                            if (entry.FullName.EndsWith("/"))
                            {
                                Directory.CreateDirectory(destinationPath);
                                continue;
                            }

                            // Creates any parent folders the archive does not list as separate
                            // directory entries.
                            string? destinationDirectory = Path.GetDirectoryName(destinationPath);
                            if (!Directory.Exists(destinationDirectory))
                            {
                                Directory.CreateDirectory(destinationDirectory);
                            }

                            entry.ExtractToFile(destinationPath, true);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у UnzipArchive | Суть помилки: {ex}");
                return false;
            }
        }

        /// <summary>
        /// The queue of pending pack downloads shared by FindeGamesFile, CheckFilesSettings and
        /// DownloadAllFile. Each completion handler removes the first item whichever download
        /// finished, so only the item count tracks progress.
        /// </summary>
        public static List<DownloadInfo> downloadInfo = new List<DownloadInfo>();

        /// <summary>
        /// A missing check.txt means a full download. Otherwise the local and remote check texts
        /// are compared exactly. A match marks the game as checked and patches optional packs. A
        /// mismatch resets all settings to defaults and reinstalls. The remote request is
        /// synchronous on the UI thread, and any exception re-enables the buttons with an error
        /// message.
        /// </summary>
        private void FindeGamesFile()
        {
            try
            {
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                string bin1 = Path.Combine(bin, @"bin/resources/check.txt");

                if (!File.Exists(bin1))
                {
                    StartDonwloadGame();
                    return;
                }
                else
                {
                    // Encoding.Default is used, so the comparison below depends on the remote text
                    // decoding to the same characters.
                    StreamReader reader = new StreamReader(bin1, Encoding.Default);
                    string text1 = reader.ReadToEnd();
                    reader.Close();

                    WebClient wc = new WebClient();
                    string text2 = wc.DownloadString(URL_CHECK_GAMES);

                    // A network failure throws inside DownloadString and reaches the catch below.
                    if (text2 == null)
                    {
                        info.Text = "Помилка #002, зверніться в тех. підтримку!";
                        LogsWriter("Помилка відправлена у FindeGamesFile | Суть помилки: web-text видав значення null!");
                        return;
                    }

                    if (text1 == text2)
                    {
                        IsCheckGame = true;

                        //Download Garphis
                        switch (IsExistGarphis(CLIENT_GARPHIS))
                        {
                            case "no hd":
                                downloadInfo.Add(new DownloadInfo(URL_HD, "modloader\\HD+\\", "hd.zip", "Завантаження графічних файлів! "));
                                break;

                            case "no snow":
                                downloadInfo.Add(new DownloadInfo(URL_SNOW, "modloader\\Winter\\", "winter.zip", "Завантаження графічних файлів! "));
                                break;

                            case "ok":
                                break;
                        }

                        // The returned Task is not awaited. The method contains no await, so it
                        // runs to its end here.
                        CheckFilesSettings(); //CheckFilesForIncorrectParameters
                        return;
                    }
                    else
                    {
                        // The resets below match ButtonReinstall so the freshly downloaded game
                        // starts from default settings.
                        string key = WindowsIdentity.GetCurrent().User.Value + @"\Software\AltelixRP Launcher";
                        RegistryKey rkSettingLauncher = Registry.Users.CreateSubKey(key);
                        CLIENT_GARPHIS = 1;
                        rkSettingLauncher.SetValue("Garphis", CLIENT_GARPHIS);

                        CheckedNewSounds = false;
                        rkSettingLauncher.SetValue("NewSounds", CheckedNewSounds);
                        ChangeToggleButton(NewSounds, CheckedNewSounds);

                        CheckedWideScreenFix = true;
                        rkSettingLauncher.SetValue("WideScreenFix", CheckedWideScreenFix);
                        ChangeToggleButton(WideScreenFix, CheckedWideScreenFix);

                        CheckedNormalMapFix = true;
                        rkSettingLauncher.SetValue("NormalMapFix", CheckedNormalMapFix);
                        ChangeToggleButton(NormalMapFix, CheckedNormalMapFix);

                        CheckedStreamMemFixflickr = true;
                        rkSettingLauncher.SetValue("StreamMemFixflickr", CheckedStreamMemFixflickr);
                        ChangeToggleButton(StreamMemFixflickr, CheckedStreamMemFixflickr);

                        CheckedSkyBoxSun = true;
                        rkSettingLauncher.SetValue("SkyBoxSun", CheckedSkyBoxSun);
                        ChangeToggleButton(SkyBoxSun, CheckedSkyBoxSun);

                        CheckedTimeCycle = false;
                        rkSettingLauncher.SetValue("TimeCycle", CheckedTimeCycle);
                        ChangeToggleButton(TimeCycle, CheckedTimeCycle);
                        rkSettingLauncher.Close();

                        StartDonwloadGame();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у FindeGamesFile | Суть помилки: {ex}");
                info.Text = "Не вдалося перевірити гру! Спробуйте ще раз.";
                startGame.IsEnabled = true;
                settingsBtn.IsEnabled = true;
            }
        }


        /// <summary>
        /// Shows a status line and a random icon; Next(14) yields 0 to 13, one per listed case. It
        /// then starts one pack download per queued item. Each start returns once the download is
        /// under way, and completion is tracked by the handlers in StartDonwloadFileSettings. The
        /// foreach ends before any handler runs on this UI thread, so their RemoveAt calls do not
        /// disturb it.
        /// </summary>
        public async Task DownloadAllFile()
        {
            info.Text = $"Перевіряємо, чи всe на місці.. ({downloadInfo.Count}/{downloadInfo.Count}) ⏳\r\n";
            infoProcent.Text = new Random().Next(14) switch
            {
                0 => "🚀",
                1 => $"💖\r\n ",
                2 => $"🧊\r\n",
                3 => $"❄\r\n",
                4 => $"🐾\r\n",
                5 => $"💎\r\n",
                6 => $"🌎\r\n",
                7 => $"🌟\r\n",
                8 => $"🎶\r\n",
                9 => $"🎁\r\n",
                10 => $"🛩️\r\n",
                11 => $"🚁\r\n",
                12 => $"🚗\r\n",
                13 => $"🛸\r\n",
                _ => "ඞ"
            };
            progress1.Value = 100;
            var tasks = new List<Task>();
            foreach (var i in downloadInfo)
            {
                tasks.Add(StartDonwloadFileSettings(i.url, i.nameArhive, i.path, i.text));
            }
            Task.WhenAll(tasks);
            // Cleared as soon as the downloads start, before any of them has finished.
            IsChangeSetting = false;
        }

        /// <summary>
        /// Поиск забытых файлов и их добавленя в список на загрузку
        /// </summary>
        public async Task CheckFilesSettings()
        {
            string bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"bin\resources\");
            if (CheckedNewSounds)
            {
                if (!Directory.Exists(Path.Combine(bin, @"modloader\NewSounds\")))
                {
                    downloadInfo.Add(new DownloadInfo(URL_NewSounds, "modloader\\NewSounds\\", "NewSounds.zip", "Завантаження файлів! "));
                }
            }
            else
            {
                if (Directory.Exists(Path.Combine(bin, @"modloader\NewSounds\")))
                {
                    Directory.Delete(Path.Combine(bin, @"modloader\NewSounds\"), true);
                }
            }

            if (CheckedTimeCycle)
            {
                if (!Directory.Exists(Path.Combine(bin, @"modloader\TimeCycle\")))
                {
                    downloadInfo.Add(new DownloadInfo(URL_TimeCycle, "modloader\\TimeCycle\\", "TimeCycle.zip", "Завантаження файлів! "));
                }
            }
            else
            {
                if (Directory.Exists(Path.Combine(bin, @"modloader\TimeCycle\")))
                {
                    Directory.Delete(Path.Combine(bin, @"modloader\TimeCycle\"), true);
                }
            }
            //Download All
            if (downloadInfo.Count != 0)
            {
                DownloadAllFile();
            }
            else
            {
                info.Text = "Перевірка файлів завершено! Приємної гри!";
                infoProcent.Text = "100%";
                startGame.Content = "Грати";
                startGame.IsEnabled = true;
                settingsBtn.IsEnabled = true;
                IsChangeSetting = false;
            }
            return;
        }

        /// <summary>
        /// Returns "ok", "no hd" or "no snow". Choice 1 deletes both pack folders and counts them
        /// in the status line: with both present, the text shows "(1)" and then "(2)". Any choice
        /// other than 1 to 3 returns "ok".
        /// </summary>
        public string IsExistGarphis(int currentGarphis)
        {
            string bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"bin\resources\");
            int deletObjFolder = 0;
            switch (currentGarphis)
            {
                case 1:
                    if (Directory.Exists(Path.Combine(bin, @"modloader\Winter\")))
                    {
                        deletObjFolder++;
                        info.Text = $"Видалення сміття.. ({deletObjFolder})";
                        Directory.Delete(Path.Combine(bin, @"modloader\Winter\"), true);
                    }
                    if (Directory.Exists(Path.Combine(bin, @"modloader\HD+\")))
                    {
                        deletObjFolder++;
                        info.Text = $"Видалення сміття.. ({deletObjFolder})";
                        Directory.Delete(Path.Combine(bin, @"modloader\HD+\"), true);
                    }
                    return "ok";

                case 2:
                    if (!Directory.Exists(Path.Combine(bin, @"modloader\HD+\")))
                    {
                        return "no hd";
                    }
                    return "ok";

                case 3:
                    if (!Directory.Exists(Path.Combine(bin, @"modloader\Winter\")))
                    {
                        return "no snow";
                    }
                    return "ok";
            }
            return "ok";
        }

        /// <summary>
        /// Загрузка и распаковка архива
        /// </summary>
        /// <param name="urlFile"> Ссылка на архив</param>
        /// <param name="nameFileArchive">Имя архива в кот. идёт распкаовка</param>
        /// <param name="folder">Директория в которую будут извлечено всё</param>
        /// <param name="textInfo">Дополнительный текст который будет вывоводится при распаковке</param>
        /// <returns></returns>
        public async Task StartDonwloadFileSettings(string urlFile, string nameFileArchive, string folder = "", string textInfo = "Завантаження файлів! ")
        {
            try
            {
                startGame.IsEnabled = false;
                settingsBtn.IsEnabled = false;
                startGame.Content = "Очікування..";
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                string bin1 = Path.Combine(bin, @"bin\resources\" + folder);
                WebClient webclient = new WebClient();
                string filePath = Path.Combine(bin, nameFileArchive);

                Uri link = new Uri(urlFile); //Create uri URL

                webclient.DownloadFileAsync(link, filePath); //Download file

                //After the archive is downloaded
                webclient.DownloadFileCompleted += (s, e) =>
                {
                    progress1.Value = 0;

                    webclient.Dispose(); //clearing

                    bool IsFileTtf = false;
                    // Extraction is tried only when the download succeeded. When extraction itself
                    // fails, e.Error is null, so the log line carries no error text.
                    if (e.Error != null || e.Cancelled || !UnzipArchive(filePath, bin1, IsFileTtf)) //Extracting from a downloaded archive
                    {
                        LogsWriter($"Помилка відправлена у StartDonwloadFileSettings | Суть помилки: {e.Error}");
                        // A failed pack makes the next Start press run the full check again
                        // instead of launching.
                        IsCheckGame = false; //check the files again at the next press
                    }
                    File.Delete(filePath);
                    string bin2 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"bin\resources\");
                    // Keeps only the chosen graphics pack by deleting the other one. Choice 1 has
                    // no case because IsExistGarphis already removed both folders.
                    switch (CLIENT_GARPHIS)
                    {
                        case 2:
                            if (Directory.Exists(Path.Combine(bin2, @"modloader\Winter\")))
                            {
                                Directory.Delete(Path.Combine(bin2, @"modloader\Winter\"), true);
                            }
                            break;
                        case 3:
                            if (Directory.Exists(Path.Combine(bin2, @"modloader\HD+\")))
                            {
                                Directory.Delete(Path.Combine(bin2, @"modloader\HD+\"), true);
                            }
                            break;
                    }
                    // With 3 items queued, the first completion shows "(2/3)" before the removal
                    // leaves 2.
                    info.Text = $"Перевіряємо, чи всe на місці.. ({downloadInfo.Count-1}/{downloadInfo.Count}) ⏳\r\n";
                    downloadInfo.RemoveAt(0); //Removes the workpiece from our list
                    // Only the last completion restores the buttons. Its message reflects
                    // IsCheckGame, which any earlier failed pack may have cleared.
                    if (downloadInfo.Count == 0)
                    {
                        info.Text = IsCheckGame ? "Перевірка файлів завершено! Приємної гри!" : "Помилка завантаження файлів! Спробуйте ще раз.";
                        infoProcent.Text = "100%";
                        startGame.Content = "Грати";
                        startGame.IsEnabled = true;
                        settingsBtn.IsEnabled = true;
                    }
                    webclient.Dispose();
                };
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у StartDonwloadGame | Суть помилки: {ex}");
            }
        }

        /// <summary>
        /// Refuses to launch with an empty nick or the placeholder "Nick_Name", or when samp.exe or
        /// gta_sa.exe is missing. Otherwise it saves the nick as the SAMP PlayerName and starts
        /// samp.exe with IP_CONNECT and PORT_CONNECT joined by a colon.
        /// </summary>
        private async void Start()
        {
            try
            {
                if (nick.Text == "Nick_Name")
                {
                    info.Text = "Ви не вказали Nick_Name!";
                    startGame.IsEnabled = true;
                    settingsBtn.IsEnabled = true;
                    return;
                }

                if (nick.Text == "")
                {
                    info.Text = "Ви не вказали Nick_Name!";
                    startGame.IsEnabled = true;
                    settingsBtn.IsEnabled = true;
                    return;
                }

                string bin = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"bin\resources\samp.exe");
                string bin1 = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"bin\resources\gta_sa.exe");

                if (File.Exists(bin) && File.Exists(bin1))
                {
                    string SID = WindowsIdentity.GetCurrent().User.Value;
                    string nickname = nick.Text;
                    string key = SID + @"\Software\SAMP";
                    RegistryKey rkGame_name = Registry.Users.CreateSubKey(key);

                    rkGame_name.SetValue("PlayerName", nickname);
                    rkGame_name.Close();

                    Process.Start(bin, IP_CONNECT + ":" + Convert.ToString(PORT_CONNECT));
                    // The buttons stay disabled for 6000 ms after launch. The await keeps the
                    // window responsive meanwhile.
                    await Task.Delay(6000);

                    startGame.IsEnabled = true;
                    settingsBtn.IsEnabled = true;
                }
                else
                {
                    LogsWriter("Помилка відправлена у Start | Суть помилки: файл gta_sa.exe або samp.exe не знайдено!");
                    info.Text = "Файл gta_sa.exe або samp.exe не знайдено!";
                    startGame.IsEnabled = true;
                    settingsBtn.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                LogsWriter($"Помилка відправлена у Start | Суть помилки: {ex}");
            }
        }
    }
}
