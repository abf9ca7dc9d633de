/*
 * Shows a pending client update and installs it on request. The constructor renders the update's
 * changelog as HTML in the browser control. The download button fetches the build that matches the
 * OS architecture and install type into the temp folder. Download progress flows through an
 * IProgress<float> into ProgressValue, and SetField raises change notifications for the bindings.
 * Portable installs swap out the running executable and start the new one, while installed copies
 * start the downloaded setup. The window can't be closed while Loading is true, and a finished
 * download makes closing shut the whole application down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using rensatro.Models;
using rensatro.Services.Data;
using rensatro.Services.Http;
using MahApps.Metro.Controls;

namespace rensatro.Views.Others;

public partial class UpdateWindow : INotifyPropertyChanged {
    public bool _Loading;

    /// <summary>
    /// While true, ShowUpdateInformation_OnClosing cancels every close, so each exit path of
    /// Download_Click must reset it before calling Close.
    /// </summary>
    public bool Loading {
        get => _Loading;
        set => SetField(ref _Loading, value);
    }

    public int _ProgressValue;

    public int ProgressValue {
        get => _ProgressValue;
        set => SetField(ref _ProgressValue, value);
    }

    public string _CurrentVersion;

    public string CurrentVersion {
        get => _CurrentVersion;
        set => SetField(ref _CurrentVersion, value);
    }

    public ClientUpdateType UpdateInfo { get; set; }
    /// <summary>
    /// Starts true so that dismissing the window leaves the app running; Download_Click clears it
    /// only after a successful download, and MetroWindow_Closed then shuts the application down.
    /// </summary>
    public bool UpdateCancelled { get; set; } = true;

    private string SavePath { get; set; }
    private IProgress<float> Progress { get; set; }

    public UpdateWindow(ClientUpdateType updateInfo) {
        InitializeComponent();
        DataContext = this;

        // Progress<T> captures the UI synchronization context here, so download callbacks update
        // ProgressValue on the UI thread.
        Progress = new Progress<float>(ProgressValueChanged);

        InitView(updateInfo);
    }

    private void InitView(ClientUpdateType updateInfo) {
        try {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            string currentVersion = version.ToString();
            CurrentVersion = currentVersion.Remove(currentVersion.Length - 2);
            UpdateInfo = updateInfo;

            // Prepare the html and the changelog with it
            string changeLog = "<html>";

            // Head Config
            changeLog += "<head>";
            changeLog += "<meta charset=\"utf-8\"/>";
            changeLog += "<link rel=\"stylesheet\" href=\"https://cdnjs.cloudflare.com/ajax/libs/mini.css/3.0.0/mini-default.min.css\">";
            changeLog += "<style>img { max-width: 100% !important; }</style>";
            changeLog += "</head>";
            changeLog += "<body style=\"padding: 10px;\">";

            // Each entry adds an h2 heading, its body inserted as raw HTML, and a separator; a
            // null Changelog leaves the body empty.
            updateInfo.Changelog?.ForEach(clog => {
                changeLog += $"<h2>Update {clog.Header}</h2>\n";
                changeLog += clog.Body;
                changeLog += "<hr style=\"margin: 20px 0 10px 0\">";
            });

            // Close the body and the html
            changeLog += "</body>";
            changeLog += "</html>";

            // Insert the ready HTML into the browser view
            Browser.SetHTML(changeLog, 0.85, false);

            // Required updates hide the cancel button.
            if (updateInfo.Required) {
                BtnCancelUpdate.Visibility = Visibility.Collapsed;
            }
        } catch (Exception ex) {
            // Forget the update and continue
            App.CaptureException(ex);
        }
    }

    private void Backup_Click(object sender, RoutedEventArgs e) {
        Window window = new BackupRestore(true, null) { Owner = this };
        window.ShowDialog();
    }

    private void ProgressValueChanged(float d) {
        // Turns the 0–1 fraction into a percentage, truncating: 0.456 gives 45.
        ProgressValue = (int) (d * 100);
    }

    private async void Download_Click(object sender, RoutedEventArgs e) {
        try {
            Loading = true;
            string downloadUrl = null;
            // A 32-bit OS gets x86, a 64-bit ARM CPU gets ARM64, anything else x64; portable
            // copies take the bare executable URL, others the setup URL.
            if (!Environment.Is64BitOperatingSystem)
                downloadUrl = App.IsPortable
                    ? UpdateInfo.X86Url
                    : UpdateInfo.X86SetupUrl;
            else if (App.IsARMCPU())
                downloadUrl = App.IsPortable
                    ? UpdateInfo.ARM64Url
                    : UpdateInfo.ARM64SetupUrl;
            else
                downloadUrl = App.IsPortable
                    ? UpdateInfo.X64Url
                    : UpdateInfo.X64SetupUrl;
            // The temp file is named after the last segment of the URL path.
            string fileName = Path.GetFileName(downloadUrl);
            SavePath = Path.Combine(Path.GetTempPath(), fileName);

            // On a false result UpdateCancelled stays true, so closing the window afterwards does
            // not shut the app down.
            if (!await ApiClient.DownloadFile(downloadUrl, SavePath, Progress, CancellationToken.None)) {
                Loading = false;
                return;
            }

            UpdateCancelled = false;

            // Windows lets a running executable be renamed but not overwritten, so it is moved to
            // a random temp name first to free the target path. The new file is always written as
            // rensatro.exe in the base directory.
            if (App.IsPortable) {
                // Prepare the new file path
                string newFilePath = AppContext.BaseDirectory + "rensatro.exe";

                // Move the current executable instead of copying it
                File.Move(Environment.ProcessPath!, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));

                // Copy the new downloaded executable
                File.Copy(SavePath, newFilePath, true);

                // Restart the app (the current instance will be shut down after the update window closes)
                Process.Start(new ProcessStartInfo { FileName = newFilePath, UseShellExecute = true });
                // Loading has to be cleared before Close, or the Closing handler would cancel it.
                Loading = false;
                Close();
                return;
            }

            Process.Start(new ProcessStartInfo { FileName = SavePath, UseShellExecute = true });
            Loading = false;
            Close();
        } catch (Exception ex) {
            // If the failure came after the download, UpdateCancelled is already false and closing
            // will still shut the app down.
            Loading = false;
            Browser.Visibility = Visibility.Collapsed;
            await ManageData.ShowErrorMessageAsync(this, ex.Message);
            Browser.Visibility = Visibility.Visible;
            App.CaptureException(ex);
        }
    }

    private void CancelUpdate_Click(object sender, RoutedEventArgs e) {
        Close();
    }

    /// <summary>
    /// The browser is disposed on every close, whether or not the update went ahead.
    /// </summary>
    private void MetroWindow_Closed(object sender, EventArgs e) {
        Browser?.Dispose();

        if (!UpdateCancelled)
            Application.Current.Shutdown();
    }

    private void ShowUpdateInformation_OnClosing(object sender, CancelEventArgs e) {
        if (Loading)
            e.Cancel = true;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns false and raises nothing when the value is unchanged; the compiler fills
    /// propertyName with the calling property's name.
    /// </summary>
    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null) {
        if (EqualityComparer<T>.Default.Equals(field, value))
            return false;

        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
