// Stand-in for MahApps.Metro's dialog settings and results.
namespace MahApps.Metro.Controls.Dialogs
{
    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";

        public string NegativeButtonText { get; set; } = "Cancel";

        public MetroDialogColorScheme ColorScheme { get; set; }

        public bool AnimateShow { get; set; } = true;

        public bool AnimateHide { get; set; } = true;

        /// <summary>The text an input dialog starts with.</summary>
        public string DefaultText { get; set; }
    }

    public enum MetroDialogColorScheme
    {
        Accented
    }

    public enum MessageDialogStyle
    {
        Affirmative,
        AffirmativeAndNegative
    }

    /// <summary>Canceled when the dialog is closed without a button.</summary>
    public enum MessageDialogResult
    {
        Canceled,
        Negative,
        Affirmative
    }
}
