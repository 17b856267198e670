/*
 * Downloads a zip of the launcher into the program's own folder, shows progress as a percentage,
 * deletes the listed launcher files, extracts the archive over that folder, then starts the
 * launcher executable and closes the window. The constructor starts the download, the completion
 * handler does the replacement, and it then calls CloseUpdater. Each stage catches its own
 * exceptions and reports them through LogsWriter, which appends to logs.log in the process's
 * current directory.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Net;
using System.Windows;
using System.Diagnostics;
using System.IO;

namespace UpdaterLauncher
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Names of the files deleted from the program folder before extraction; File.Delete does
        /// nothing for a name that is not present.
        /// </summary>
        public static List<string> FilePaths = new List<string>
        {
            "Altelix Launcher.deps.json",
            "Altelix Launcher.dll",
            "Altelix Launcher.exe",
            "Altelix Launcher.runtimeconfig.json"
        };

        public MainWindow()
        {
            try
            {
                InitializeComponent();
                // The download runs asynchronously, so the constructor returns while it is still
                // in progress, and later failures are handled in the completion handler rather
                // than by this catch.
                StartDownloadLauncher();
            }
            catch(Exception ex)
            {
                LogsWriter("Помилка відловлена у MainWindow | Суть помилки: " + ex);
            }
        }

        public void CloseUpdater()
        {
            try
            {
                // BaseDirectory ends with a directory separator, so plain concatenation gives a
                // full path to the executable.
                var startInfo = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + "Altelix Launcher.exe");
                System.Diagnostics.Process.Start(startInfo);
                this.Close();
            }
            catch(Exception ex)
            {
                LogsWriter("Помилка відловлена у CloseUpdater | Суть помилки: " + ex);
            }
        }
        
        private void StartDownloadLauncher()
        {
            try
            {
                string exePath = AppDomain.CurrentDomain.BaseDirectory;
                WebClient webClient = new WebClient();
                string path = System.IO.Path.Combine(exePath, "launcher.zip");

                webClient.DownloadFileAsync(new Uri("https://updates.example/launcher/launcher.zip"), path);

                webClient.DownloadProgressChanged += (sender, e) =>
                {
                    // For example, 512 of 2048 bytes gives 25, shown as "25%" because the F0
                    // format rounds to a whole number.
                    double percent = Convert.ToDouble(e.BytesReceived) / Convert.ToDouble(e.TotalBytesToReceive) * 100;
                    infoProcent.Text = $"{percent:F0}" + "%";
                };

                webClient.DownloadFileCompleted += (sender, e) =>
                {
                    try
                    {
                        if (e.Error != null || e.Cancelled) //keep the installed launcher when the download failed
                        {
                            // Rethrowing sends a failed or cancelled download to the catch below,
                            // which logs, shows a message and closes before any file is deleted.
                            throw e.Error ?? new OperationCanceledException();
                        }

                        string zipPath = Path.Combine(Directory.GetParent(exePath).FullName, "launcher.zip");
                        
                        if (Directory.Exists(exePath))
                        {
                            // Deleting first means none of these files stays behind if the archive
                            // lacks it.
                            for (int i = 0; i < FilePaths.Count; i++)
                            {
                                // Delete the file
                                File.Delete(Path.Combine(exePath, FilePaths[i]));
                            }
                        }
                        
                        // The third argument lets extraction overwrite files already present in
                        // the folder.
                        ZipFile.ExtractToDirectory(zipPath, exePath, true);

                        // The downloaded archive is removed only after a successful extraction,
                        // because any earlier exception skips this line.
                        File.Delete(path);

                        CloseUpdater();
                    }
                    catch (Exception ex)
                    {
                        LogsWriter("Помилка відловлена у webClient_DownloadFileCompleted | Суть помилки: " + ex);
                        MessageBox.Show("Не вдалося оновити лаунчер! Спробуйте ще раз пізніше.", "Launcher");
                        this.Close();
                    }
                };
            }
            catch (Exception ex)
            {
                LogsWriter("Помилка відловлена у StartDownloadLauncher | Суть помилки: " + ex);
            }
        }
        
        /// <summary>
        /// Each call opens logs.log in append mode, writes one entry stamped with the short time
        /// and date, and closes the file; the date and time are also echoed to the console.
        /// </summary>
        public static void LogsWriter(string text)
        {
            DateTime now = DateTime.Now;
            string currentDate = now.ToShortDateString();
            string currentTime = now.ToShortTimeString();

            Console.WriteLine("Current Date: " + currentDate);
            Console.WriteLine("Current Time: " + currentTime);

            using (StreamWriter outputFile = new StreamWriter("logs.log", true))
            {
                outputFile.WriteLine("[" + currentTime + " - " + currentDate + $"]: {text}" + "\n");
                outputFile.Close();
            }
        }
    }
}
