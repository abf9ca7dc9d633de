using System;
using System.Collections.Generic;

namespace rensatro.Models.Ebay
{
    /// <summary>
    /// Marked Serializable along with the other message types so that instances can be copied or
    /// persisted with binary formatters.
    /// </summary>
    [Serializable]
    public class MyMessagesMessageType
    {
        public string Sender { get; set; }

        public string Subject { get; set; }

        public string MessageID { get; set; }

        public string ExternalMessageID { get; set; }

        public string Text { get; set; }

        public bool Flagged { get; set; }

        public bool Read { get; set; }

        public DateTime ReceiveDate { get; set; }

        public string ItemID { get; set; }

        public MyMessagesFolderType Folder { get; set; }

        public string Content { get; set; }

        public bool Replied { get; set; }

        public DateTime ItemEndTime { get; set; }

        public string ItemTitle { get; set; }

        public List<MessageMediaType> MessageMedia { get; set; }

        public string RecipientUserID { get; set; }

        /// <summary>
        /// Copies this message onto the given row and returns that same row rather than a new one.
        /// </summary>
        public MessageRowType GetConvertedColumnType(MessageRowType row)
        {
            // Any exception is swallowed and the row is still returned, so a failure leaves the
            // fields after the failing line unchanged on the row.
            try
            {
                row.MessageID = this.MessageID;
                row.Flagged = this.Flagged;
                // A null media list counts as zero attachments.
                row.MessageMediaCount = this.MessageMedia == null ? 0 : this.MessageMedia.Count;
                row.ReceiveDate = this.ReceiveDate;
                // A null subject becomes an empty string, and any other subject is trimmed.
                row.Subject = this.Subject == null ? "" : this.Subject.Trim();
                row.IsRead = this.Read;
                row.Sender = this.Sender;
                row.Replied = this.Replied;
                // A null Folder leaves the row's folder as it was.
                row.FolderID = this.Folder?.FolderID ?? row.FolderID;
                row.Recipient = this.RecipientUserID;
            }
            catch (Exception) { }
            return row;
        }
    }

    [Serializable]
    public class MessageMediaType
    {
        public string MediaURL { get; set; }

        public string MediaName { get; set; }
    }

    [Serializable]
    public class MyMessagesFolderSummaryType
    {
        /// <summary>
        /// The ID of the message folder.
        /// </summary>
        public long FolderID { get; set; }

        /// <summary>
        /// The name of the message folder. The user can change this name.
        /// </summary>
        public string FolderName { get; set; }

        /// <summary>
        /// The total number of messages in this folder. New, unviewed messages appear in the Inbox or Other folder that the user creates using the Folder value, even if the user moves messages to other folders using Web UI or API.
        /// </summary>
        public int TotalMessageCount { get; set; }
    }

    /// <summary>
    /// Only the folder ID is kept; the folder name lives in MyMessagesFolderSummaryType.
    /// </summary>
    [Serializable]
    public class MyMessagesFolderType
    {
        public long FolderID { get; set; }
    }
}
