/*
 * Zips the local database folder into a backup, or unzips a backup over it, depending on the mode
 * given to the constructor. Start_Click first makes sure there is a file path, asking through a
 * save or open dialog when none was passed in. It then runs Backup or Restore on a worker thread,
 * and the Working flag blocks a second start and closing the window meanwhile. Both operations
 * clear every SQLite connection pool before touching the files. A successful restore shuts the
 * application down. A failure clears FilePath so that the next start asks for a file again.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Data.Sqlite;
using Microsoft.Win32;
using rensatro.Services;
using MahApps.Metro.Controls;

namespace rensatro.Views.Others;

/// <summary>
/// Saves the local databases (the folder Caching.DatabasePath) as a zip file, or puts such a
/// backup back. A restore closes the program, which then starts with the restored data.
/// </summary>
public partial class BackupRestore : MetroWindow
{
    #region Properties

    private bool CreateBackup { get; }

    /// <summary>
    /// The zip file; null asks for it when the user starts.
    /// </summary>
    private string FilePath { get; set; }

    private bool Working { get; set; }

    #endregion

    public BackupRestore(bool createBackup, string filePath)
    {
        InitializeComponent();
        CreateBackup = createBackup;
        FilePath = filePath;

        Title = createBackup ? "Backup" : "Restore";
        BtnStart.Content = createBackup ? "Create backup" : "Restore backup";
        TbDescription.Text = createBackup
            ? "Saves your local items, settings and accounts in a zip file."
            : "Replaces your local items, settings and accounts with those of a backup. The program closes afterwards.";
    }

    #region Helpers

    /// <summary>
    /// Returns true when a path is already set or the user picks one, and false when the dialog is
    /// cancelled. The save dialog suggests a name that carries today's date in yyyy-MM-dd form.
    /// </summary>
    private bool AskFilePath()
    {
        if (!string.IsNullOrEmpty(FilePath))
            return true;

        FileDialog dialog = CreateBackup
            ? new SaveFileDialog { FileName = $"rensatro-backup-{DateTime.Now:yyyy-MM-dd}.zip" }
            : new OpenFileDialog { CheckFileExists = true };
        dialog.Filter = "Backup (*.zip)|*.zip";

        if (dialog.ShowDialog(this) != true)
            return false;

        FilePath = dialog.FileName;
        return true;
    }

    /// <summary>
    /// Closes the pooled SQLite connections so the database files are complete and free.
    /// </summary>
    private static void Backup(string filePath)
    {
        SqliteConnection.ClearAllPools();
        if (File.Exists(filePath))
            File.Delete(filePath);
        ZipFile.CreateFromDirectory(Caching.DatabasePath, filePath);
    }

    private static void Restore(string filePath)
    {
        SqliteConnection.ClearAllPools();
        // The true argument overwrites files that are already there; files in the folder that the
        // zip does not contain are left in place.
        ZipFile.ExtractToDirectory(filePath, Caching.DatabasePath, true);
    }

    #endregion

    #region Events

    private async void Start_Click(object sender, RoutedEventArgs e)
    {
        if (Working || !AskFilePath())
            return;

        // The lambda captures this local rather than the property, which the catch block can reset
        // to null.
        string filePath = FilePath;
        try
        {
            Working = true;
            BtnStart.IsEnabled = false;
            PbWorking.Visibility = Visibility.Visible;
            TbStatus.Text = string.Empty;

            await Task.Run(() =>
            {
                if (CreateBackup)
                    Backup(filePath);
                else
                    Restore(filePath);
            });

            // Only a restore ends the program; the return skips the status text, and the finally
            // block still resets the controls.
            if (!CreateBackup)
            {
                MessageBox.Show(this, "The backup was restored. The program closes now; please start it again.", Title);
                Application.Current.Shutdown();
                return;
            }

            TbStatus.Text = "Backup saved: " + filePath;
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
            TbStatus.Text = ex.Message;
            FilePath = null;
        }
        finally
        {
            Working = false;
            BtnStart.IsEnabled = true;
            PbWorking.Visibility = Visibility.Collapsed;
        }
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        // Keeps the window open while a zip is being written or extracted, so closing waits until
        // Working is cleared.
        if (Working)
            e.Cancel = true;
    }

    #endregion
}
