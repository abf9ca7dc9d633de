using System.Collections.ObjectModel;
using rensatro.Models;

namespace rensatro.Services
{
    /// <summary>
    /// The member messages shown in the main window's message grid.
    /// </summary>
    public static class MessageService
    {
        #region Properties
        public static readonly object MessagesLock = new();

        public static ObservableCollection<MessageRowType> Messages { get; set; } = new();

        public static int MessageViewCount { get; set; }
        #endregion
    }
}
