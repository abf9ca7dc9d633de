using System.Threading.Tasks;
using rensatro.Services.Data;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace rensatro.Views.Templates;

/// <summary>
/// Dialog calls on a window, as the template editor writes them. They go through
/// ManageData.ShowMessageDialogAsync, so the HTML views are hidden while a dialog is open.
/// </summary>
public static class MetroWindowDialogExtensions
{
    #region Methods

    public static Task<MessageDialogResult> ShowMessageDialogAsync(this MetroWindow window, string title, string message,
        string affirmativeText, string cancelText)
    {
        return ManageData.ShowMessageDialogAsync(window, title, message, affirmativeText, cancelText);
    }

    /// <summary>
    /// A plain notice with an OK button and no title.
    /// </summary>
    public static Task<MessageDialogResult> ShowMessageDialogAsync(this MetroWindow window, string message)
    {
        return ManageData.ShowMessageDialogAsync(window, string.Empty, message);
    }

    #endregion
}
