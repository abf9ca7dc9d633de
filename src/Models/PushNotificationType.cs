/*
 * Data models for notifications. PushNotificationType carries an event code, an action code, a
 * version and an account ID, plus a reference, category and CTID string. Its content is free-form
 * JSON, with a content-type string beside it. EbayNotificationType carries an event name, a
 * timestamp and four optional detail parts: message, feedback, item and item transaction. Nothing
 * here ties a detail part to a given event value; each part is a plain set of properties.
 */
using Newtonsoft.Json.Linq;
using System;

namespace rensatro.Models
{
    [Serializable]
    public class PushNotificationType
    {
        public int Id { get; set; }
        public int Version { get; set; }
        public PushNotificationEventTypeCodeType Event { get; set; }
        public PushNotificationActionCodeType Action { get; set; }
        /// <summary>
        /// Any JSON shape can be held here; this type does not parse it or check it against
        /// ContentType.
        /// </summary>
        public JToken Content { get; set; }
        public string ContentType { get; set; }
        public string Reference { get; set; }
        public string Category { get; set; }
        public int AccountId { get; set; }
        public string CTID { get; set; }

        public PushNotificationType()
        {
        }
    }

    public class EbayNotificationType
    {
        /// <summary>
        /// A plain string here, unlike the enum code used for push notifications above.
        /// </summary>
        public string Event { get; set; }
        public DateTime Timestamp { get; set; }
        public EbayNotificationMessageType Message { get; set; }
        public EbayNotificationFeedbackType Feedback { get; set; }
        public EbayNotificationItemType Item { get; set; }
        public EbayNotificationItemTransactionType ItemTransaction { get; set; }

        public EbayNotificationType()
        {
        }
    }

    public class EbayNotificationMessageType
    {
        public string Sender { get; set; }
        public string Subject { get; set; }
        public DateTime ReceiveDate { get; set; }

        public EbayNotificationMessageType()
        {
        }
    }

    public class EbayNotificationFeedbackType
    {
        public string CommentText { get; set; }
        public Ebay.Trading.CommentTypeCodeType CommentType { get; set; }
        public DateTime CommentTime { get; set; }

        public EbayNotificationFeedbackType()
        {
        }
    }

    public class EbayNotificationItemType
    {
        public string ItemID { get; set; }
        public string ItemTitle { get; set; }
        /// <summary>
        /// Uses the same eBay amount type as orders, so it holds both a value and a currency.
        /// </summary>
        public Ebay.AmountType CurrentPrice { get; set; }
        public string HighBidderUserID { get; set; }
        public int HighBidderFeedbackScore { get; set; }

        public EbayNotificationItemType()
        {
        }
    }

    public class EbayNotificationItemTransactionType
    {
        public string ItemID { get; set; }
        public string ItemTitle { get; set; }
        /// <summary>
        /// The per-unit price for the transaction; this type holds no quantity or total.
        /// </summary>
        public Ebay.AmountType TransactionPrice { get; set; }
        public string BuyerID { get; set; }

        public EbayNotificationItemTransactionType()
        {
        }
    }
}
